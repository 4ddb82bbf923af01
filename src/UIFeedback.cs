/*
 * Defines a feedback form popup and an empty FeedbackCloseEvent. SendMessage validates the text
 * and the email, then closes the popup, bumps the total and daily feedback counters, sends the
 * text with the email through NetworkHost, raises FeedbackCloseEvent and stores the email.
 * PostClose clears both fields.
 */
using UnityEngine;

using UnityEngine.UI;

using PelviRio;

public class FeedbackCloseEvent : CitrusGameEvent
{
}

public class UIFeedback : UIMoveAnimationView
{
	public InputField input;
	public InputField email;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void SendMessage()
	{
		// Each failed check shows a message and returns with the popup open; for example, a
		// 19-character message is rejected.
		if(input.text.Length < 20)
		{
			CitrusEventManager.instance.Raise(new ShowMessageEvent("Please write at least 20 characters!"));
			return;
		}
		if(email.text.Length <= 0)
		{
			CitrusEventManager.instance.Raise(new ShowMessageEvent("Please write you Email so we can contact you."));
			return;
		}
		if(email.text.Contains("@") == false)
		{
			CitrusEventManager.instance.Raise(new ShowMessageEvent("You may write the wrong Email, please check again!"));
			return;
		}
		
		Close();
		
		UserStatusManager.Instance.SetFeedback(UserStatusManager.Instance.GetFeedback() + 1);
		UserStatusManager.Instance.SetFeedbackDaily(UserStatusManager.Instance.GetFeedbackDaily() + 1);
		
		// Joins the message and address into one string; the coroutine runs on NetworkHost, not on
		// this closing view.
		Singleton<NetworkHost>.Instance.StartCoroutine(Singleton<NetworkHost>.Instance.crFeedback(input.text + " Email: " + email.text));
		
		CitrusEventManager.instance.Raise(new FeedbackCloseEvent());
		
		UserStatusManager.Instance.SetFeedbackEmail(email.text);
	}
	
	public override void Close()
	{
		base.Close();
	}
	
	public override void PostClose()
	{
		base.PostClose ();
		
		input.text = string.Empty;
		email.text = string.Empty;
	}
	
	public void ValueChanged()
	{
	}

	public void EndEdit()
	{
	}
}
