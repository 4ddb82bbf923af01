/*
 * Runs the in-game pause and settings panel. Start copies the stored music, sound and notification
 * toggles into paired on/off buttons and fills the version, data version, client name and Facebook
 * ID labels, falling back to "Guest" when a name or ID is empty. The toggle handlers write the new
 * value back to UserStatusManager and then run the tutorial button check. Show and Close drive the
 * animator's "bShow" flag and keep the mask's button disabled until PostShow. QuitLevel only
 * closes the panel and sets a flag, and the leave confirmation opens later from PostClose or
 * HideMask, whichever runs first.
 */
using System.Collections.Generic;
using PelviRio;
using UnityEngine;
using UnityEngine.UI;

public class UIPuzzleGamePause : UIMoveAnimationView
{
    /// <summary>
    /// Index 0 is the button shown while the setting is on and index 1 the one shown while it is
    /// off; Start and SetMusic index both directly, so each list needs at least two entries.
    /// </summary>
    public List<Button> Musics;
    public List<Button> Sounds;

    /// <summary>
    /// Set by QuitLevel and cleared by ShowEarlyQuit, so the leave confirmation opens at most once
    /// per quit, even though both PostClose and HideMask call ShowEarlyQuit.
    /// </summary>
    private bool isEarlyQuit;
    private Animator anim;

    public Text Version;
    public Text DataVersion;
    public Text Client;
    public Text FacebookID;
    public GameObject settingMark;

    /// <summary>
    /// The Button on Mask, found once in Start; Show, PostShow and Close switch it off and on so
    /// that the mask cannot be clicked while the panel is opening or closing.
    /// </summary>
    private Button maskButton;

    private void Start()
    {
        if (Mask)
        {
            maskButton = Mask.GetComponent<Button>();
        }

        anim = GetComponent<Animator>();

        var v = UserStatusManager.Instance.GetMusicToggle();
        // Only one button of each pair is visible: a stored true shows Musics[0] and hides
        // Musics[1].
        Musics[0].gameObject.SetActive(v);
        Musics[1].gameObject.SetActive(!v);

        v = UserStatusManager.Instance.GetSoundToggle();
        Sounds[0].gameObject.SetActive(v);
        Sounds[1].gameObject.SetActive(!v);

        if (Version != null)
        {
            Version.text = "Version:" + Application.version;
        }

        if (DataVersion != null)
        {
            DataVersion.text = "Data Version:" + GameAssetManager.Instance.GetBundleVersionAndId();
        }

        if (Client != null)
        {
            string name = UserStatusManager.Instance.GetName();
            if (!string.IsNullOrEmpty(name))
            {
                Client.text = "Client:" + name;
            }
            else
            {
                Client.text = "Client:Guest";
            }
        }

        if (FacebookID != null)
        {
            string fbId = UserStatusManager.Instance.GetCurrentUserFBId();
            if (!string.IsNullOrEmpty(fbId))
            {
                FacebookID.text = "Facebook ID:" + fbId;
            }
            else
            {
                FacebookID.text = "Facebook ID:Guest";
            }
        }

        if (settingMark != null)
        {
            settingMark.SetActive(UserStatusManager.Instance.GetNotificationToggle());
        }
    }

    void OnEnable()
    {
    }

    void OnDisable()
    {
    }

    public void MusicOn()
    {
        SetMusic(true);
    }

    public void MusicOff()
    {
        SetMusic(false);
    }

    public void MusicBtn()
    {
        // The visibility of the "on" button serves as the current state, so if Musics[0] is active
        // this calls SetMusic(false).
        SetMusic(!Musics[0].gameObject.activeSelf);
    }

    private void SetMusic(bool b)
    {
        Musics[0].gameObject.SetActive(b);
        Musics[1].gameObject.SetActive(!b);

        // Music persists 1 or 0 and also raises a MusicVolumeEvent carrying 1 or 0 together with
        // 0.5f; sound, below, only persists its toggle.
        if (b)
        {
            UserStatusManager.Instance.SetMusicToggle(1);
            CitrusEventManager.instance.Raise(new MusicVolumeEvent(1, 0.5f));
        }
        else
        {
            UserStatusManager.Instance.SetMusicToggle(0);
            CitrusEventManager.instance.Raise(new MusicVolumeEvent(0, 0.5f));
        }

        GameTutorialMain.Instance.CheckIsTutorialBtn(GameTutorialMain.eBtnType.common);
    }

    public void SoundOn()
    {
        SetSound(true);
    }

    public void SoundOff()
    {
        SetSound(false);
    }

    public void SoundBtn()
    {
        SetSound(!Sounds[0].gameObject.activeSelf);
    }

    private void SetSound(bool b)
    {
        Sounds[0].gameObject.SetActive(b);
        Sounds[1].gameObject.SetActive(!b);

        if (b)
        {
            UserStatusManager.Instance.SetSoundToggle(1);
        }
        else
        {
            UserStatusManager.Instance.SetSoundToggle(0);
        }

        GameTutorialMain.Instance.CheckIsTutorialBtn(GameTutorialMain.eBtnType.common);
    }

    public void QuitLevel()
    {
        Close();
        // The flag is only read by ShowEarlyQuit, so the confirmation waits until PostClose or
        // HideMask runs rather than opening here.
        isEarlyQuit = true;
        GameTutorialMain.Instance.CheckIsTutorialBtn(GameTutorialMain.eBtnType.common);
    }

    private void ShowEarlyQuit()
    {
        if (isEarlyQuit)
        {
            GameMain.Instance.ShowLeaveConfirmationView();
            isEarlyQuit = false;
        }
    }

    public void ResetLevel()
    {
        Close();
        GameTutorialMain.Instance.CheckIsTutorialBtn(GameTutorialMain.eBtnType.common);
        // Unlike QuitLevel, this leaves isEarlyQuit untouched, so a reset never brings up the
        // leave confirmation.
        GameMain.Instance.ResetLevel();
    }

    public override void PostClose()
    {
        base.PostClose();
        this.ShowEarlyQuit();
    }

    public override void Show()
    {
        anim.SetBool("bShow", true);
        if (Mask)
        {
            Mask.SetActive(true);
            // The mask becomes visible at once, but its button stays disabled until PostShow turns
            // it back on.
            maskButton.enabled = false;
        }
    }

    public void PostShow()
    {
        if (Mask)
        {
            maskButton.enabled = true;
        }

        UnityScene.GetCurrentScene().HiliteObject(GameMain.Instance.puzzleHub.pauseButton, false, 0);
    }

    public override void Close()
    {
        anim.SetBool("bShow", false);
        // Closing also removes every tutorial override before the mask button is switched off.
        GameTutorialMain.Instance.RemoveAllOveride();
        if (Mask)
        {
            maskButton.enabled = false;
        }
    }

    public void HideMask()
    {
        if (Mask)
        {
            Mask.SetActive(false);
        }

        this.ShowEarlyQuit();
    }

    public void ChangeNotification()
    {
        bool notification = UserStatusManager.Instance.GetNotificationToggle();
        // The mark shows the new value: if notifications were on, the mark is hidden and 0 is
        // stored, which matches Start showing the mark when the toggle is on.
        settingMark.SetActive(!notification);
        if (notification)
        {
            UserStatusManager.Instance.SetNotificationToggle(0);
        }
        else
        {
            UserStatusManager.Instance.SetNotificationToggle(1);
        }
    }

    public void ToggleDebug()
    {
    }

    public void ShowFeedbackView()
    {
        // At 10 or more feedback entries for the day, a message keyed "Feedback_limit" is raised
        // instead of opening the feedback view.
        if (UserStatusManager.Instance.GetFeedbackDaily() >= 10)
        {
            CitrusEventManager.instance.Raise(new ShowMessageEvent("Feedback_limit"));
        }
        else
        {
            GameMenuMain.Instance.ShowFeedback();
        }
    }
}
