/*
 * Pre-level panel. Setup loads the level after the last cleared one, shows its targets, lets the
 * player toggle up to three owned boosters, and picks one extra booster that can be earned through
 * a rewarded ad. Choices take effect in PostClose: EnterLevel or a FreePreItemEvent sets
 * _willEnterLevel, so PostClose writes the items to GameLevelManager and calls the enter callback.
 * Otherwise the close callback runs. ResourceUpdateEvent refreshes the booster counts, and
 * FreePreItemSkipEvent turns the buttons back on.
 */
using System.Collections.Generic;
using PelviRio;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Events with no data; only their type is listened for.
/// </summary>
public class FreePreItemEvent : CitrusGameEvent
{
}

public class FreePreItemSkipEvent : CitrusGameEvent
{
}

public class UIStartLevelView : UIMoveAnimationView
{
	private const string REWARD_STRING = "prop_video";
	
	public ImageFontSetter FontSetter;
	public List<GameObject> Targets;
	public List<Image> TargetImages;
	public List<Text> TargetCounts;
	public List<Sprite> TargetSprites;
	public List<GameObject> SelectGroups;
	public List<Text> BoosterPlus;
	public List<Text> BoosterCounts;
	public List<GameObject> ExtraBoosters;
	public GameObject NormalGroup;
	public GameObject AdGroup;

	private int _currentLevel;
	private LevelData _levelData;
	private bool[] _selectStatus;
	/// <summary>
	/// Parallel to ITEM_IDS, _selectStatus, SelectGroups, BoosterCounts and BoosterPlus, all
	/// indexed 0 to 2.
	/// </summary>
	private int[] boosterCount = new int[3];

	/// <summary>
	/// -1 means no extra booster chosen yet. Once chosen, it is kept through later Setup calls on
	/// this instance.
	/// </summary>
	private int _extraItemIndex = -1;

	private Callback _enterCallback;
	private Callback _closeCallback;
	
	private bool _willEnterLevel;
	private bool _willUseFreeItem;

	private int[] ITEM_IDS = {UserItemManager.preItem1, UserItemManager.preItem2, UserItemManager.preItem3};

	private void Awake()
	{
	}

	void OnEnable()
	{
		CitrusEventManager.instance.AddListener<ResourceUpdateEvent>(OnResourceUpdateEvent);
		CitrusEventManager.instance.AddListener<FreePreItemEvent>(OnFreePreItemEvent);
		CitrusEventManager.instance.AddListener<FreePreItemSkipEvent>(OnFreePreItemSkipEvent);
	}

	void OnDisable()
	{
		CitrusEventManager.instance.RemoveListener<ResourceUpdateEvent>(OnResourceUpdateEvent);
		CitrusEventManager.instance.RemoveListener<FreePreItemEvent>(OnFreePreItemEvent);
		CitrusEventManager.instance.RemoveListener<FreePreItemSkipEvent>(OnFreePreItemSkipEvent);
	}

	public void Setup(Callback cb, Callback closeCb = null)
	{
		_willEnterLevel = false;
		_willUseFreeItem = false;
		
		_enterCallback = cb;
		_closeCallback = closeCb;
		
		// The panel always shows the level just after the highest cleared one.
		_currentLevel = UserStatusManager.Instance.GetClearedLevel() + 1;
		_levelData = GameLevelManager.Instance.LoadLevel(_currentLevel);
		FontSetter.SetNumber(_currentLevel);
		
		SetupTargets();
		SetupBoosters();
		SetupExtraBooster();
	}

	public void SetupTargets()
	{
		// Targets, TargetImages and TargetCounts need at least as many entries as the level has
		// targets. The second loop hides any leftover slots.
		for (int i = 0; i < _levelData.Targets.Count; i++)
		{
			Targets[i].SetActive(true);
			TargetImages[i].sprite = TargetSprites[PuzzleCounter.ChangeTypeToIndex(_levelData.Targets[i].Type)];
			TargetCounts[i].text = _levelData.Targets[i].Count.ToString();
		}

		for (int i = _levelData.Targets.Count; i < Targets.Count; i++)
		{
			Targets[i].SetActive(false);
		}
	}

	public void SetupBoosters()
	{
		_selectStatus = new [] {false, false, false};
		UpdateBoosters();
	}

	private void UpdateBoosters()
	{
		for (int i = 0; i < 3; i++)
		{
			boosterCount[i] = UserItemManager.Instance.GetCount(ITEM_IDS[i]);
			
			SelectGroups[i].SetActive(_selectStatus[i]);
			BoosterCounts[i].text = boosterCount[i].ToString();
			// The count text shows when the player owns the booster, and the plus sign shows when
			// they own none.
			BoosterCounts[i].gameObject.SetActive(boosterCount[i] != 0);
			BoosterPlus[i].gameObject.SetActive(boosterCount[i] == 0);
		}
	}

	private void SetupExtraBooster()
	{
		if (_extraItemIndex < 0)
		{
			JSONObject json = AdsUtility.Instance.GetAdsConfig(REWARD_STRING);
			int hammerRate = 40;
			if (json.HasField("prop_1"))
			{
				hammerRate = (int)json.GetField("prop_1").n;
			}

			int bombRrate = 40;
			if (json.HasField("prop_2")) 
			{
				bombRrate = (int) json.GetField("prop_2").n;
			}

			int saveMeRate = 20;
			if (json.HasField("prop_3")) 
			{
				saveMeRate = (int) json.GetField("prop_3").n;
			}

			// Weighted pick with config weights, defaulting to 40/40/20. With the defaults,
			// randomValue is in 0..99: values 0 to 39 give index 0, 40 to 79 give index 1, and 80
			// to 99 give index 2.
			int randomValue = Random.Range(0, (hammerRate + bombRrate + saveMeRate));
			if (randomValue < hammerRate) 
			{
				_extraItemIndex = 0;
			}
			else if (randomValue < hammerRate + bombRrate)
			{
				_extraItemIndex = 1;
			}
			else
			{
				_extraItemIndex = 2;
			}
		}

		for (int i = 0; i < ExtraBoosters.Count; i++)
		{
			ExtraBoosters[i].SetActive(i == _extraItemIndex);
		}

		// Exactly one of the ad group and the normal group is shown.
		bool willShowAd = CanWatchAd();
		AdGroup.SetActive(willShowAd);
		NormalGroup.SetActive(!willShowAd);
	}

	public void SelectBooster(int index)
	{
		int num = boosterCount[index];
		
		// Owning none of a booster opens its purchase view through BattleItemViewShowEvent instead
		// of toggling it.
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

	public void EnterLevel()
	{
		Close();
		// PostClose reads this flag to choose the enter path over the close callback.
		_willEnterLevel = true;
	}

	public void WatchVideo()
	{
		ToggleButtonActive(false);
		AdGroup.SetActive(false);
		NormalGroup.SetActive(true);

		// The time and a use count are stored before the ad is shown. CanWatchAd reads both for
		// its cooldown and its cap.
		long tick = UnbiasedTime.Instance.Now().Ticks;
		UserStatusManager.Instance.SetAdFreeHammerTick(tick);
		long hammerTime = UserStatusManager.Instance.GetAdFreeHammerTime();
		UserStatusManager.Instance.SetAdFreeHammerTime(hammerTime + 1);
		AdsUtility.Instance.TryToShowRewarded(REWARD_STRING, AdsUtility.AdLocation.FreePreItem);
	}

	public override void PostClose()
	{	
		if (_willEnterLevel)
		{
			// Clears earlier level items, then applies the selected boosters. FreeGoLevelItem
			// stays -1 unless the ad booster was earned.
			GameLevelManager.Instance.ClearLevelItem();
			GameLevelManager.Instance.FreeGoLevelItem = -1;
			for (int i = 0; i < _selectStatus.Length; i++)
			{
				if (_selectStatus[i])
				{
					GameLevelManager.Instance.SetGoLevelItem(ITEM_IDS[i]);
				}
			}

			if (_willUseFreeItem)
			{
				GameLevelManager.Instance.SetGoLevelItem(ITEM_IDS[_extraItemIndex]);
				GameLevelManager.Instance.FreeGoLevelItem = ITEM_IDS[_extraItemIndex];
			}

			// No null check here, so Setup must receive a non-null cb on any path that enters the
			// level.
			_enterCallback();
		}
		else if (_closeCallback != null)
		{
			_closeCallback();
		}

		base.PostClose();
	}

	private void OnResourceUpdateEvent(ResourceUpdateEvent e)
	{
		UpdateBoosters();
	}

	private void OnFreePreItemEvent(FreePreItemEvent e)
	{
		// Ad completion closes the panel and enters the level with the extra booster added.
		Close();
		_willEnterLevel = true;
		_willUseFreeItem = true;
	}

	private void OnFreePreItemSkipEvent(FreePreItemSkipEvent e)
	{
		ToggleButtonActive(true);
	}

	private bool CanWatchAd()
	{
		// Offered only for the last visited level.
		if (_currentLevel != UserStatusManager.Instance.GetLastVisitedLevel())
		{
			return false;	
		}
		
		JSONObject json = AdsUtility.Instance.GetAdsConfig(REWARD_STRING);
		int open = 1;
		if (json.HasField("open"))
		{
			open = (int) json.GetField("open").n;
		}
		if (open == 0)
		{
			return false;
		}
		
		// After the level check, the checks run in order: open flag, use cap (default 5), cooldown
		// (default 120 s), then ad availability.
		int maxTimes = 5;
		if (json.HasField("maxTimes"))
		{
			maxTimes = (int) json.GetField("maxTimes").n;
		}
		long currentHammerTime = UserStatusManager.Instance.GetAdFreeHammerTime();
		
		if (currentHammerTime >= maxTimes)
		{
			return false;
		}
		
		int cd = 120;
		if (json.HasField("cdSeconds"))
		{
			cd = (int) json.GetField("cdSeconds").n;
		}
		long currentTick = UserStatusManager.Instance.GetAdFreeHammerTick();
		
		// Rebuilds the stored time by adding its ticks to DateTime.MinValue, then adds the
		// cooldown. A tick saved at 10:00:00 with cd 120 keeps this returning false until after
		// 10:02:00.
		System.DateTime dateTime = System.DateTime.MinValue;
		dateTime = dateTime.AddTicks(currentTick);
		dateTime = dateTime.AddSeconds(cd);
		if (dateTime.CompareTo(UnbiasedTime.Instance.Now()) > 0)
		{
			return false;	
		}
		
		return AdsUtility.Instance.HaveRewarded();
	}
}
