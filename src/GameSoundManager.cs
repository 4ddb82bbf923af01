using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using PelviRio;

/// <summary>
/// Plays the background music and the sound effects, by name. Kept across scene loads.
/// Music and sounds follow the toggles saved in UserStatus. The engine has no audio here, so what
/// plays is this state: the music's name (null when stopped) and volume, and the last sound.
/// </summary>
public class GameSoundManager : MonoBehaviour
{
    public static GameSoundManager Instance;

    public string defaultButtonSoundName;
    public string defaultButtonInvalidSoundName;
    public string earnDiamondSoundName;
    public string earnLifeSoundName;
    public string fillLifeSoundName;

    public string Music { get; private set; }
    public float MusicVolume { get; private set; }
    public string LastSound { get; private set; }

    void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    void OnEnable()
    {
        CitrusEventManager.instance.AddListener<MusicVolumeEvent>(OnMusicVolumeEvent);
    }

    void OnDisable()
    {
        CitrusEventManager.instance.RemoveListener<MusicVolumeEvent>(OnMusicVolumeEvent);
    }

    /// <summary>
    /// Plays the background music of the current scene at volume.
    /// </summary>
    public void PlayBGM(float volume = 1f)
    {
        Music = SceneManager.GetActiveScene().name;
        MusicVolume = UserStatusManager.Instance.GetMusicToggle() ? volume : 0f;
    }

    public void StopBGM()
    {
        Music = null;
    }

    /// <summary>
    /// Plays the sound effect named name.
    /// </summary>
    public void PlaySFX(string name)
    {
        if (UserStatusManager.Instance.GetSoundToggle())
        {
            LastSound = name;
        }
    }

    /// <summary>
    /// Plays a character skill's sound.
    /// </summary>
    public void Play(string name)
    {
        PlaySFX(name);
    }

    /// <summary>
    /// Fades the music to the event's volume over its duration; with the music toggle off it
    /// stays silent.
    /// </summary>
    void OnMusicVolumeEvent(MusicVolumeEvent e)
    {
        StopAllCoroutines();
        StartCoroutine(crFadeMusic(UserStatusManager.Instance.GetMusicToggle() ? e.volume : 0f, e.duration));
    }

    IEnumerator crFadeMusic(float volume, float duration)
    {
        float from = MusicVolume;
        for (float t = 0; t < duration; t += Time.deltaTime)
        {
            MusicVolume = Mathf.Lerp(from, volume, t / duration);
            yield return null;
        }
        MusicVolume = volume;
    }
}
