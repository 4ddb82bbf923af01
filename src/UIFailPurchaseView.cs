/*
 * Purchase-failure popup that resets both failure counters when shown and offers two buttons, each
 * of which logs its choice before closing. Only the feedback choice makes PostClose open the
 * feedback screen, and only in the main menu scene.
 */
using UnityEngine;
using PelviRio;

public class UIFailPurchaseView : UIMoveAnimationView 
{
    private bool bShouldShowFeedback;
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	public override void Show()
	{
		base.Show();
        // Reset on each show so an earlier feedback choice does not carry over; WillShowFeedback
        // reports it to callers.
        bShouldShowFeedback = false;
		UserStatusManager.Instance.SetFailPurchaseCount(0);
		UserStatusManager.Instance.SetLastFailPurchaseCount(0);
	}

    public void ShowFeedback()
    {
        BIUtility.Instance.IAPFailNotice("button_issues");
        bShouldShowFeedback = true;
        Close();
    }

    public void CloseWindow()
    {
        BIUtility.Instance.IAPFailNotice("button_np");
        Close();
    }

    public override void PostClose()
    {
        base.PostClose();
        if (bShouldShowFeedback && UnityScene.GetCurrentScene().CurrentSceneType == UnityScene.SceneType.GameMainMenu)
        {
            GameMenuMain.Instance.ShowFeedback();
        }
    }

    public bool WillShowFeedback()
    {
        return bShouldShowFeedback;
    }
}
