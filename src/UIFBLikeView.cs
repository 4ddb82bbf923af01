/*
 * Popup that records a like time and a reward value of 100 and then opens the Facebook page. It
 * closes when the app resumes, but only after that button press.
 */
using UnityEngine;
using PelviRio;

public class UIFBLikeView : UIMoveAnimationView 
{
    private const string PageID = "YOUR_FACEBOOK_PAGE_ID";
	private bool bLiked;

	// Use this for initialization
	void Start () 
	{

	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	public void ShowFBPage()
	{
		UserStatusManager.Instance.SetFBLikeTime(1);
		ToggleButtonActive(false);
		bLiked = true;
        UserStatusManager.Instance.SetFBLikeReward(100);
        Application.OpenURL("https://www.facebook.com/examplegamepage");
	}

	void OnApplicationPause(bool isPause)
    {
		if (!isPause)
		{
			if (bLiked)
			{
				Close();
			}
		}
    }

	public override void Close()
	{
		base.Close();
		// Cleared on close, so a later resume without a new press leaves the popup open.
		bLiked = false;
	}
}
