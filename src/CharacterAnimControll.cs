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

    /// <summary>
    /// Seconds from the start of a cast to its hit.
    /// </summary>
    const float CastTime = 1f;

    /// <summary>
    /// Straight to the idle pose, e.g. as the pet is placed.
    /// </summary>
    public void ForceIdle()
    {
        GetComponent<Animator>().Play("Idle");
    }

    public void DoSelected()
    {
        GetComponent<Animator>().SetTrigger("Selected");
    }

    /// <summary>
    /// Walks from StartMove until EndMove.
    /// </summary>
    public void StartMove()
    {
        GetComponent<Animator>().SetBool("Move", true);
    }

    public void EndMove()
    {
        GetComponent<Animator>().SetBool("Move", false);
    }

    /// <summary>
    /// Plays the cast, the pet turned to the side x gives (below 0 the left), and raises
    /// CastSkillDoneEvent with the hit effect and sound at its hit.
    /// </summary>
    public void CastSkill(float x, float y, string hitEffName, string sfx)
    {
        transform.localScale = new Vector3(x < 0 ? -1f : 1f, 1f, 1f);
        GetComponent<Animator>().SetTrigger("Cast");
        UnityTimer.Start(this, CastTime, () =>
        {
            CitrusEventManager.instance.Raise(new CastSkillDoneEvent { HitEffName = hitEffName, SFX = sfx });
        });
    }
}
