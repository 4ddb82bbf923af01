/*
 * Shows a rating prompt that logs each button to BIUtility and opens the app's store page. It can
 * hand off to a feedback view and closes when that view reports closing. After the player chooses
 * to rate, it closes itself when the app resumes.
 */
using UnityEngine;
using PelviRio;
using Facebook.Unity;
using Tiny.Data;

public class UIRating : UIMoveAnimationView {

    bool bRated = false;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void UserClose()
    {
        Close();
        BIUtility.Instance.Rate("button_close");

    }

    /// <summary>
    /// Clears bRated on every close, so a later resume does not close the view again.
    /// </summary>
    public override void Close()
    {
        base.Close();
        bRated = false;
    }

    void OnEnable()
    {
        CitrusEventManager.instance.AddListener<FeedbackCloseEvent>(OnFeedbackCloseEvent);
    }

    void OnDisable()
    {
        CitrusEventManager.instance.RemoveListener<FeedbackCloseEvent>(OnFeedbackCloseEvent);
    }

    /// <summary>
    /// Records the rating time and a 100 reward before leaving for the store. bRated is set so
    /// OnApplicationPause closes the prompt when the player returns.
    /// </summary>
    public void GotoRate()
    {
        BIUtility.Instance.Rate("button_rate");

        UserStatusManager.Instance.SetRatingTime(1);
        ToggleButtonActive(false);
        bRated = true;

        UserStatusManager.Instance.SetRatingReward(100);

        // Rate our app!
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.candy.cube.blast");
    }

    public void GotoFeedback()
    {
        BIUtility.Instance.Rate("button_spitslot");
        CitrusEventManager.instance.Raise(new ShowFeedbackEvent());
    }

    void OnFeedbackCloseEvent(FeedbackCloseEvent e)
    {
        Close();
    }

    /// <summary>
    /// isPause is false when the app resumes. Closing only when bRated is set means a plain
    /// background and resume leaves an unrated prompt open.
    /// </summary>
    void OnApplicationPause(bool isPause)
    {
        // Close if click back
        if (!isPause)
        {
            if (bRated)
            {
                Close();
            }
        }
    }
}
