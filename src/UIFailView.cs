/*
 * Drives the level-failed popup. Show records fail statistics and analytics, may spawn a hot-pack
 * offer cell, and sets up three pre-level booster toggles plus one extra booster picked by
 * weighted random, shown beside an ad offer. Retry, WatchAd and a FreePreItemEvent all pass
 * through CheckStamina, which opens the restore-life view when the player lacks lives or an event
 * ticket. Retry hands the selected item ids to GameLevelManager and restarts the level, while
 * Close returns to loading. Event listeners are live only while the view is enabled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

using DG.Tweening;
using UnityEngine.UI;
using PelviRio;

public class UIFailView : UIMoveAnimationView
{
	public ImageFontSetter FontSetter;
	public GameObject bottomGroup;
	public GameObject packPrefab;
	public Transform bottomAnchor;

	/// <summary>
	/// Ads-config key used to request the rewarded ad and to read the booster weights and ad limits
	/// in SetupExtraBooster and CanWatchAd.
	/// </summary>
	private const string REWARD_STRING = "prop_video";

	public List<GameObject> SelectGroups;
	public List<Text> BoosterPlus;
	public List<Text> BoosterCounts;
	public List<GameObject> ExtraBoosters;
	public GameObject NormalGroup;
	public GameObject AdGroup;

	private int _currentLevel;
	/// <summary>
	/// Extra booster slot, 0-2, or -1 before the first roll; nothing in this class resets it, so a
	/// rolled value carries over to later Show calls on the same instance.
	/// </summary>
	private int _extraItemIndex = -1;
	/// <summary>
	/// Allocated in SetupBoosters, so Show must run before Retry or SelectBooster index into it.
	/// </summary>
	private bool[] _selectStatus;
	/// <summary>
	/// Set by FreePreItemEvent and cleared on each Show; when true, Retry also grants the extra
	/// booster as the free item.
	/// </summary>
	private bool _willUseFreeItem;
	private bool bWillShowBottomGroup;
	/// <summary>
	/// Inventory counts per slot, refreshed by UpdateBoosters and read by SelectBooster to choose
	/// between toggling and opening the item view.
	/// </summary>
	private int[] boosterCount = new int[3];
	/// <summary>
	/// Slot index to item id; index 0-2 lines up with SelectGroups, BoosterPlus, BoosterCounts,
	/// ExtraBoosters and _selectStatus.
	/// </summary>
	private int[] ITEM_IDS = new int[3] { UserItemManager.preItem1, UserItemManager.preItem2, UserItemManager.preItem3 };

	// Use this for initialization
	void Start ()
	{
	}

	// Update is called once per frame
	void Update ()
	{
	}

	private void OnEnable()
	{
		CitrusEventManager.instance.AddListener<ResourceUpdateEvent> (this.OnResourceUpdateEvent);
		CitrusEventManager.instance.AddListener<FreePreItemEvent>(this.OnFreePreItemEvent);
		CitrusEventManager.instance.AddListener<FreePreItemSkipEvent>(this.OnFreePreItemSkipEvent);
		CitrusEventManager.instance.AddListener<UpdatePackCellEvent>(this.OnUpdatePackCellEvent);
	}
	
	private void OnDisable()
	{
		CitrusEventManager.instance.RemoveListener<ResourceUpdateEvent> (this.OnResourceUpdateEvent);
		CitrusEventManager.instance.RemoveListener<FreePreItemEvent>(this.OnFreePreItemEvent);
		CitrusEventManager.instance.RemoveListener<FreePreItemSkipEvent>(this.OnFreePreItemSkipEvent);
		CitrusEventManager.instance.RemoveListener<UpdatePackCellEvent>(this.OnUpdatePackCellEvent);
	}

	/// <summary>
	/// Redraws counts and plus icons from current inventory while keeping the player's selections.
	/// </summary>
	private void OnResourceUpdateEvent(ResourceUpdateEvent e)
	{
		UpdateBoosters ();
	}

	/// <summary>
	/// If CheckStamina fails, the restore-life view opens and the flag stays set until the next
	/// Show.
	/// </summary>
	private void OnFreePreItemEvent(FreePreItemEvent e)
	{
		_willUseFreeItem = true;
		OnStartLevel ();
	}

	private void OnUpdatePackCellEvent(UpdatePackCellEvent e)
	{
		bottomGroup.SetActive(false);
	}

	/// <summary>
	/// Re-enables the buttons that DoWatchAd disabled before requesting the ad.
	/// </summary>
	private void OnFreePreItemSkipEvent(FreePreItemSkipEvent e)
	{
		ToggleButtonActive(true);
	}

	public override void Close()
	{
		DidClose ();
	}

	/// <summary>
	/// Disables the buttons first so no further input reaches the view during the close, then
	/// clears the overlay and tutorial overrides and runs the base close. The return-to-loading
	/// coroutine runs on GameMain, not on this view.
	/// </summary>
	private void DidClose()
	{
		ToggleButtonActive (false);

		CitrusEventManager.instance.Raise(new PuzzleOverlayShowEvent(false, true, true, false));

		GameTutorialMain.Instance.RemoveAllOveride ();
		
		base.Close ();

		GameMain.Instance.StartCoroutine(GameMain.Instance.crReturnToLoading());
	}

	public override void Show()
	{
		AdsUtility.Instance.HideBanner();

		// Buttons stay disabled until MoveInComplete enables them.
		base.Show ();

		ToggleButtonActive (false);

		UserStatusManager.Instance.SetTotalFailTime(UserStatusManager.Instance.GetTotalFailTime() + 1);
		UserStatusManager.Instance.IncreaseFailTime();

		BIUtility.Instance.LevelLifeTime();
		BIUtility.Instance.UpdateProfile();

		GameMain.Instance.AnalysisLevelEnd();

		// Zero or fewer lives on failing also counts as an out-of-life occurrence.
		if (UserItemManager.Instance.GetCount(UserItemManager.staminaId) <= 0)
		{
			UserStatusManager.Instance.SetOutOfLifeTime(UserStatusManager.Instance.GetOutOfLifeTime() + 1);
			BIUtility.Instance.OutOfLife();
		}

		// The hot-pack offer needs at least 10 cleared levels and an active hot-pack window; if no
		// hot-pack tick is stored yet, one is set one hour from the unbiased current time.
		bWillShowBottomGroup = UserStatusManager.Instance.GetClearedLevel() >= 10
			&& UserStatusManager.Instance.IsInHotPackTime();
		if (bWillShowBottomGroup)
		{
			if (UserStatusManager.Instance.GetHotPackTick() == 0)
			{
				UserStatusManager.Instance.SetHotPackTick(UnbiasedTime.Instance.Now().AddHours(1).Ticks);
			}
			
			var packIndex = UserStatusManager.Instance.FindNextValidPack();
			
			var cellObj = Instantiate(packPrefab, bottomAnchor, false);
			var cell = cellObj.GetComponent<UIHotCell>();
			cell.Setup(packIndex, true);
		}
		bottomGroup.SetActive(bWillShowBottomGroup);
		
		_willUseFreeItem = false;
		// The failed level is the cleared count plus one; for example, 41 cleared shows level 42.
		_currentLevel = UserStatusManager.Instance.GetClearedLevel() + 1;
		FontSetter.SetNumber(_currentLevel);

		// SetupBoosters clears all selections, while SetupExtraBooster reuses an already rolled
		// extra slot.
		SetupBoosters ();
		SetupExtraBooster ();
	}

	public void MoveInComplete()
	{
		GameMain.Instance.PlayLoseSound();
		ToggleButtonActive(true);
	}
	
	/// <summary>
	/// Clears queued level items and resets FreeGoLevelItem to -1 (none), then queues each selected
	/// booster. For example, with slots 0 and 2 selected and a free extra slot of 1, it queues
	/// preItem1, preItem3 and preItem2, and sets FreeGoLevelItem to preItem2. The teardown then
	/// mirrors DidClose, but starts crRetryLevel instead of returning to loading.
	/// </summary>
	public void Retry ()
	{
		GameLevelManager.Instance.ClearLevelItem ();
		GameLevelManager.Instance.FreeGoLevelItem = -1;
		// Add prepared items
		for (int i=0; i<_selectStatus.Length; i++)
		{
			if (_selectStatus[i])
			{
				GameLevelManager.Instance.SetGoLevelItem(ITEM_IDS[i]);
			}
		}
		if (_willUseFreeItem)
		{
			// Show has already run SetupExtraBooster, so _extraItemIndex is 0-2 here.
			GameLevelManager.Instance.SetGoLevelItem(ITEM_IDS[_extraItemIndex]);
			GameLevelManager.Instance.FreeGoLevelItem = ITEM_IDS[_extraItemIndex];
		}

		CitrusEventManager.instance.Raise(new PuzzleOverlayShowEvent(false, true, true, false));

		ToggleButtonActive (false);
		GameTutorialMain.Instance.RemoveAllOveride ();
		base.Close ();

		GameMain.Instance.StartCoroutine(GameMain.Instance.crRetryLevel(false));
	}

	public bool IsActive()
	{
		return Mask.activeInHierarchy;
	}

	public void UpdateUI (int index)
	{
	}
	
	public void OnStartLevel()
	{
		if (!TryStartLevel())
		{
			GameMain.Instance.ShowRestoreLifeView(null);
		}
	}

	/// <summary>
	/// Starts the level only after the stamina check passes; the result tells OnStartLevel whether
	/// to open the restore-life view.
	/// </summary>
	private bool TryStartLevel()
	{
		var ret = CheckStamina();
		if (ret)
		{
			Retry();
			BIUtility.Instance.StartGame(2);
		}
		return ret;
	}

	/// <summary>
	/// Uses the same gate as TryStartLevel, so the ad is requested only when the level could be
	/// started afterwards.
	/// </summary>
	private bool TryWatchAd()
	{
		var ret = CheckStamina();
		if (ret)
		{
			DoWatchAd();
		}
		return ret;
	}

	/// <summary>
	/// Event levels (SpecialLevel &gt; 0) need a ticket; normal levels need unlimited stamina or
	/// as many lives (item 4) as a level costs.
	/// </summary>
	private bool CheckStamina()
	{
		// Lives one level costs; for example, with a cost of 1, a player with 0 lives and no
		// unlimited stamina fails the check.
		var minLive = GameValueManager.Instance.GetValue((int)WaitMinEnum.StaminaCostAmount).Value;
		bool ret;
		if (GameLevelManager.Instance.SpecialLevel > 0)
		{
			ret = UserStatusManager.Instance.GetChristmasTicket() > 0;
		}
		else
		{
			ret = UserStatusManager.Instance.HaveUnlimitedStamina()
				|| UserItemManager.Instance.GetCount(UserItemManager.staminaId) >= minLive;
		}
		return ret;
	}

	public void WatchAd()
	{
		if (!TryWatchAd())
		{
			GameMain.Instance.ShowRestoreLifeView(null);
		}
	}

	/// <summary>
	/// Counts the ad and stamps its time before the request, so the max-times and cooldown checks
	/// in CanWatchAd include this attempt even when it is skipped. The ad offer is swapped for the
	/// normal group at once.
	/// </summary>
	private void DoWatchAd()
	{
		UserStatusManager.Instance.SetAdFreeHammerTime(UserStatusManager.Instance.GetAdFreeHammerTime() + 1);
		UserStatusManager.Instance.SetAdFreeHammerTick(DateTime.Now.Ticks);

		GameSoundManager.Instance.PlaySFX(GameSoundManager.Instance.defaultButtonSoundName);

		ToggleButtonActive(false);
		AdGroup.SetActive(false);
		NormalGroup.SetActive(true);
		
		AdsUtility.Instance.TryToShowRewarded (REWARD_STRING, AdsUtility.AdLocation.FreePreItem);
	}

	public void SetupBoosters()
	{
		_selectStatus = new bool[3] {false, false, false};
		UpdateBoosters ();
	}

	/// <summary>
	/// The loop is fixed at three, so every slot list needs at least three entries; each slot shows
	/// either its count or its plus icon, never both.
	/// </summary>
	private void UpdateBoosters()
	{
		for (var i = 0; i < 3; ++i)
		{
			boosterCount[i] = UserItemManager.Instance.GetCount(ITEM_IDS[i]);
			SelectGroups [i].SetActive (_selectStatus [i]);
			BoosterCounts [i].text = boosterCount [i].ToString();
			BoosterCounts [i].gameObject.SetActive(boosterCount [i] != 0);
			BoosterPlus [i].gameObject.SetActive (boosterCount [i] == 0);
		}
	}

	private void SetupExtraBooster()
	{
		// Rolls the extra slot once, with weights from the config that default to 40/40/20. With
		// the defaults, Random.Range(0, 100) yields 0-99: 0-39 picks slot 0, 40-79 slot 1, 80-99
		// slot 2.
		if (_extraItemIndex < 0)
		{
			var config = AdsUtility.Instance.GetAdsConfig(REWARD_STRING);
			var prob1 = 40;
			if (config.HasField("prop_1"))
			{
				prob1 = (int)config.GetField("prop_1").n;
			}
			var prob2 = 40;
			if (config.HasField("prop_2"))
			{
				prob2 = (int)config.GetField("prop_2").n;
			}
			var prob3 = 20;
			if (config.HasField("prop_3"))
			{
				prob3 = (int)config.GetField("prop_3").n;
			}
			var ran = UnityEngine.Random.Range(0, prob1 + prob2 + prob3);
			if (ran < prob1)
			{
				_extraItemIndex = 0;
			}
			else if (ran < prob1 + prob2)
			{
				_extraItemIndex = 1;
			}
			else
			{
				_extraItemIndex = 2;
			}
		}
		for (var i = 0; i < ExtraBoosters.Count; ++i)
		{
			ExtraBoosters[i].SetActive(i == _extraItemIndex);
		}

		// Exactly one of the ad group and the normal group is visible.
		var show = CanWatchAd();
		AdGroup.SetActive(show);
		NormalGroup.SetActive(!show);
	}
	
	public void SelectBooster(int index)
	{
		// With none owned, it raises BattleItemViewShowEvent for that item instead of toggling the
		// selection.
		var num = boosterCount[index];
		if (num == 0)
		{
			CitrusEventManager.instance.Raise(new BattleItemViewShowEvent(ITEM_IDS[index]));
		}
		else
		{
			_selectStatus[index] = !_selectStatus[index];
			SelectGroups[index].SetActive(_selectStatus[index]);
		}
	}

	/// <summary>
	/// Checks in order: the ad is enabled ("open", default 1), usage is below maxTimes (default 5),
	/// the cooldown has elapsed (cdSeconds, default 120), and a rewarded ad is available.
	/// </summary>
	private bool CanWatchAd()
	{
		var config = AdsUtility.Instance.GetAdsConfig(REWARD_STRING);

		var open = 1;
		if (config.HasField("open"))
		{
			open = (int)config.GetField("open").n;
		}
		if (open == 0)
		{
			return false;
		}

		var max = 5;
		if (config.HasField("maxTimes"))
		{
			max = (int)config.GetField("maxTimes").n;
		}
		var times = UserStatusManager.Instance.GetAdFreeHammerTime();
		if (times >= max)
		{
			return false;
		}

		var cd = 120;
		if (config.HasField("cdSeconds"))
		{
			cd = (int)config.GetField("cdSeconds").n;
		}
		var tick = UserStatusManager.Instance.GetAdFreeHammerTick();
		// Rebuilds the last ad time from the stored ticks and adds the cooldown. With an ad at
		// time t and cd 120, it blocks until t plus 2 minutes; a stored tick of 0 gives
		// DateTime.MinValue plus the cooldown, which is already past.
		var pvTime = DateTime.MinValue;
		pvTime = pvTime.AddTicks(tick);
		pvTime = pvTime.AddSeconds(cd);
		if (pvTime.CompareTo(UnbiasedTime.Instance.Now()) > 0)
		{
			return false;
		}

		return AdsUtility.Instance.HaveRewarded();
	}
}
