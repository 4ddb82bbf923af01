/*
 * Popup offering 20 diamonds for a rewarded ad under the "login_video" key. WatchAd disables the
 * buttons and requests the ad. FreeCoinEvent adds the diamonds, raises ResourceUpdateEvent so
 * listeners redraw, and closes the popup, while FreeCoinSkipEvent only closes it.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using PelviRio;

public class FreeCoinEvent : CitrusGameEvent
{
}

public class FreeCoinSkipEvent : CitrusGameEvent
{
}

public class UIFreeCoinView : UIMoveAnimationView
{
	public const string REWARD_STRING = "login_video";

	private void OnEnable()
	{
		CitrusEventManager.instance.AddListener<FreeCoinEvent>(this.OnFreeCoinEvent);
		CitrusEventManager.instance.AddListener<FreeCoinSkipEvent>(this.OnFreeCoinSkipEvent);
	}

	private void OnDisable()
	{
		CitrusEventManager.instance.RemoveListener<FreeCoinEvent>(this.OnFreeCoinEvent);
		CitrusEventManager.instance.RemoveListener<FreeCoinSkipEvent>(this.OnFreeCoinSkipEvent);
	}

	private void OnFreeCoinEvent(FreeCoinEvent e)
	{
		UserItemManager.Instance.AddItem(UserItemManager.diamondId, 20);
		CitrusEventManager.instance.Raise(new ResourceUpdateEvent());
		Close();
	}

	private void OnFreeCoinSkipEvent(FreeCoinSkipEvent e)
	{
		Close ();
	}

	public void WatchAd ()
	{
		ToggleButtonActive (false);
		
		AdsUtility.Instance.TryToShowRewarded (REWARD_STRING, AdsUtility.AdLocation.FreeCoin);
	}
}
