/*
 * Offers one pre-level booster, chosen by index in Setup, in return for a rewarded ad. WatchAd
 * records the ad count, the time and the current level, then requests the ad. A FreeBoosterEvent
 * marks the booster to be granted and closes the popup, while a skip event only closes it. When
 * the booster is granted, PostClose queues the item and runs GameMain's pre-item routine.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using PelviRio;

public class FreeBoosterEvent : CitrusGameEvent
{
}

public class FreeBoosterSkipEvent : CitrusGameEvent
{
}

public class UIFreeBoosterView : UIMoveAnimationView
{
	public Image BoosterImage;
	public List<Sprite> BoosterSprites;
	
	private int _boosterIndex;
	private int _selectBoosterId;
	private int[] BOOSTERS = new int[3]{UserItemManager.preItem1, UserItemManager.preItem2, UserItemManager.preItem3};
	private bool _willGiveBooster;

	/// <summary>
	/// boosterIndex must be 0-2 and within BoosterSprites; each Setup resets the grant flag.
	/// </summary>
	public void Setup(int boosterIndex)
	{
		_willGiveBooster = false;
		_boosterIndex = boosterIndex;
		_selectBoosterId = BOOSTERS[_boosterIndex];
		BoosterImage.sprite = BoosterSprites[_boosterIndex];
	}

	private void OnEnable()
	{
		CitrusEventManager.instance.AddListener<FreeBoosterEvent>(this.OnFreeBoosterEvent);
		CitrusEventManager.instance.AddListener<FreeBoosterSkipEvent>(this.OnFreeBoosterSkipEvent);
	}
	
	private void OnDisable()
	{
		CitrusEventManager.instance.RemoveListener<FreeBoosterEvent>(this.OnFreeBoosterEvent);
		CitrusEventManager.instance.RemoveListener<FreeBoosterSkipEvent>(this.OnFreeBoosterSkipEvent);
	}

	public override void PostClose()
	{
		if (_willGiveBooster)
		{
			GameLevelManager.Instance.SetGoLevelItem(_selectBoosterId);
			// Holds the game in Locking while ExecutePreItems applies the item; its callback sets
			// the state back to Running.
			GameMain.Instance.State = GameMain.GameState.Locking;
			GameMain.Instance.StartCoroutine(GameMain.Instance.ExecutePreItems(() => 
				{
					GameMain.Instance.State = GameMain.GameState.Running;
				}, false));
		}
		base.PostClose();
	}

	private void OnFreeBoosterEvent(FreeBoosterEvent e)
	{
		_willGiveBooster = true;
		Close();
	}

	private void OnFreeBoosterSkipEvent(FreeBoosterSkipEvent e)
	{
		Close ();
	}

	public void WatchAd()
	{
		ToggleButtonActive(false);
		
		UserStatusManager.Instance.SetAdFreePackageTime(UserStatusManager.Instance.GetAdFreePackageTime() + 1);
		UserStatusManager.Instance.SetAdFreePackageTick(DateTime.Now.Ticks);
		
		UserStatusManager.Instance.SetLastBonusLevel(GameMain.Instance.Level.Id);
		
		GameSoundManager.Instance.PlaySFX(GameSoundManager.Instance.defaultButtonSoundName);
		CitrusEventManager.instance.Raise(new MoveUpdateEvent());
		
		AdsUtility.Instance.TryToShowRewarded ("package_video", AdsUtility.AdLocation.FreeBooster);
	}
}
