using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using PelviRio;

/// <summary>
/// Plays the background music and the sound effects, by name. Kept across scene loads.
/// Music and sounds follow the toggles saved in UserStatus. The clips are loaded from Resources by
/// name (the music's is the scene's) and played through the prefab's two audio sources.
/// </summary>
public class GameSoundManager : MonoBehaviour
{
    public static GameSoundManager Instance;

    public string defaultButtonSoundName;
    public string defaultButtonInvalidSoundName;
    public string earnDiamondSoundName;
    public string earnLifeSoundName;
    public string fillLifeSoundName;

    /// <summary>
    /// The sound a popup plays as it opens (UIMoveAnimationView.Show), unless it plays its own.
    /// </summary>
    public string popupOpenSoundName;

    public AudioSource musicSource;
    public AudioSource soundSource;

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
        musicSource.clip = Resources.Load<AudioClip>("Sounds/" + SceneManager.GetActiveScene().name);
        musicSource.volume = UserStatusManager.Instance.GetMusicToggle() ? volume : 0f;
        musicSource.Play();
    }

    public void StopBGM()
    {
        musicSource.Stop();
    }

    /// <summary>
    /// Plays the sound effect named name.
    /// </summary>
    public void PlaySFX(string name)
    {
        if (UserStatusManager.Instance.GetSoundToggle())
        {
            soundSource.clip = Resources.Load<AudioClip>("Sounds/" + name);
            soundSource.Play();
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
        float from = musicSource.volume;
        for (float t = 0; t < duration; t += Time.deltaTime)
        {
            musicSource.volume = Mathf.Lerp(from, volume, t / duration);
            yield return null;
        }
        musicSource.volume = volume;
    }
}
