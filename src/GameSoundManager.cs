using System;
using UnityEngine;

/// <summary>
/// Plays the background music and the sound effects, by name. Kept across scene loads.
/// </summary>
public class GameSoundManager : MonoBehaviour
{
    public static GameSoundManager Instance;

    public string defaultButtonSoundName;
    public string defaultButtonInvalidSoundName;
    public string earnDiamondSoundName;
    public string earnLifeSoundName;
    public string fillLifeSoundName;

    void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Plays the background music of the current scene at volume.
    /// </summary>
    public void PlayBGM(float volume = 1f)
    {
        throw new NotImplementedException();
    }

    public void StopBGM()
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Plays the sound effect named name.
    /// </summary>
    public void PlaySFX(string name)
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Plays a character skill's sound.
    /// </summary>
    public void Play(string name)
    {
        throw new NotImplementedException();
    }
}
