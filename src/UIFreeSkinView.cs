/*
 * Popup offering a skin for a rewarded ad. WatchVideo increments the ad count, stamps the unbiased
 * time and requests the ad. A video event, a skip event, or resuming with no rewarded ad ready
 * closes the popup. bClose is reset in CommonPopupShow, so each show closes and raises
 * FreeSkinViewCloseEvent once.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using PelviRio;
using JsonFx.Json;

public class FreeSkinViewCloseEvent : CitrusGameEvent
{
}

public class FreeSkinVideoSkipEvent : CitrusGameEvent
{
}

public class UIFreeSkinView : UIMoveAnimationView
{
	const string REWARD_STRING = "skin_video";

	private bool bClose;

	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
	}

	public override void CommonPopupShow(bool bNoFade = false, Callback onClosed = null)
	{
		base.CommonPopupShow(bNoFade, onClosed);
		bClose = false;
	}

	private void OnEnable()
	{
		CitrusEventManager.instance.AddListener<FreeSkinVideoEvent>(this.OnFreeSkinVideoEvent);
		CitrusEventManager.instance.AddListener<FreeSkinVideoSkipEvent>(this.OnFreeSkinVideoSkipEvent);
	}

	private void OnDisable()
	{
		CitrusEventManager.instance.RemoveListener<FreeSkinVideoEvent>(this.OnFreeSkinVideoEvent);
		CitrusEventManager.instance.RemoveListener<FreeSkinVideoSkipEvent>(this.OnFreeSkinVideoSkipEvent);

	}
	
	public void WatchVideo()
	{
		ToggleButtonActive(false);
		
		int count = UserStatusManager.Instance.GetFreeSkinAdCount();
		UserStatusManager.Instance.SetFreeSkinAdCount(count + 1);
		long ticks = UnbiasedTime.Instance.Now().Ticks;
		UserStatusManager.Instance.SetFreeSkinAdTicks(ticks);

		AdsUtility.Instance.TryToShowRewarded(REWARD_STRING, AdsUtility.AdLocation.FreeSkin);
	}

	public override void CommonPopupClose()
	{
		// Several paths can call this in one show; the flag makes only the first one close and
		// raise the event.
		if (!bClose)
		{
			bClose = true;
			base.CommonPopupClose();
			CitrusEventManager.instance.Raise(new FreeSkinViewCloseEvent());
		}
	}

	private void OnFreeSkinVideoEvent(FreeSkinVideoEvent e)
	{
		CommonPopupClose();
	}

	private void OnApplicationPause(bool pauseStatus)
	{
		if (!pauseStatus)
		{
			// On resume, the popup closes if it is active in the pool and no rewarded ad is ready;
			// otherwise its buttons are re-enabled.
			if (PoolBoss.IsActive(gameObject) && !AdsUtility.Instance.HaveRewarded())
			{
				CommonPopupClose();
			}
			else
			{
				ToggleButtonActive(true);
			}
		}
	}

	private void OnFreeSkinVideoSkipEvent(FreeSkinVideoSkipEvent e)
	{
		CommonPopupClose();
	}
}
