using System;
using UnityEngine;
using PelviRio;

/// <summary>
/// Animates a pet character: idle, selected, moving and casting its skill.
/// </summary>
public class CharacterAnimControll : MonoBehaviour
{
    /// <summary>
    /// Raised when the cast animation reaches its hit: HitEffName is the hit effect to play on the
    /// targets, SFX the sound.
    /// </summary>
    public class CastSkillDoneEvent : CitrusGameEvent
    {
        public string HitEffName;
        public string SFX;
    }

    public void ForceIdle()
    {
        throw new NotImplementedException();
    }

    public void DoSelected()
    {
        GetComponent<Animator>().SetTrigger("Selected");
    }

    public void StartMove()
    {
        throw new NotImplementedException();
    }

    public void EndMove()
    {
        throw new NotImplementedException();
    }
}
