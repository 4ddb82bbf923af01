/*
 * Each test sets the save through StartWith's status pairs, such as levels cleared or a past tick,
 * before the start scene runs, and those values decide which popups it opens. Player loads scenes,
 * waits, clicks and returns the shown UI as text lines, which the tests match by path. Item counts
 * then confirm what was given: item 1 is coins, shown as the top menu's diamond, and item 4 is
 * lives. Restart followed by loading GameInitLoading again runs the start on the same save, which
 * is how the tests check that a gift is given only once.
 */
using System;
using System.Linq;
using PelviRio;
using UnityEngine;
using Xunit;

/// <summary>The start, the menu and its start-up popups; lives when they have run out.</summary>
public class StartTests : GameTest
{
	/// <summary>
	/// Popups opened at start are parented under this root, so the asserts match full paths below
	/// it.
	/// </summary>
	const string Root = "GameInitLoading/root/";

	static int Count(int item) { return UserItemManager.Instance.GetCount(item); }

	[Fact]
	public void AFirstStartLoadsThenOffersPlayAndClearedLevelsShowTheNextLevel()
	{
		Player.LoadScene("GameInitLoading");
		// After 2.1 seconds the scene is still loading: the loading text shows and no play button
		// exists yet. Six more seconds let the play button appear.
		Player.Wait(2.1f);
		string shown = Player.Show();
		Assert.Contains("GameInitLoading/LoadingTxt: Text \"Loading .\"", shown);
		Assert.DoesNotContain("JumpToNextScene", shown);
		Player.Wait(6f);
		shown = Player.Show();
		Assert.Contains("GameInitLoading/JumpToNextScene1: Button", shown);
		Assert.DoesNotContain("JumpToNextScene2", shown);
		// A fresh save holds 25 coins, the base that later counts add to, as in 25 + 400 and 25 +
		// 100.
		Assert.Contains("GameInitLoading/Content/TopMenu/diamond: Text \"25\"", shown);
		Assert.Contains("GameInitLoading/Content/Heart/staminaInfo: Text \"Full\"", shown);
		Assert.Contains("GameInitLoading/SpecialEventText: Text \"5\"", shown);

		// Fifteen levels cleared: the play button names the next, and the finger points at the event.
		Restart();
		shown = StartWith((UserStatus.StatusType.MainLevel, 15));
		Assert.Contains("GameInitLoading/JumpToNextScene2: Text \"Level 16\"", shown);
		Assert.DoesNotContain("JumpToNextScene1", shown);
		Assert.True(Engine.AllObjects().Single(g => g.name == "SpecialFinger").activeSelf);
	}

	[Fact]
	public void EachPendingLinkRewardIsShownInTurn()
	{
		// Both reward lists are queued and saved before the start. The first view shows x50 from
		// the first list, and x70 appears only after that view is closed.
		UserStatusManager.Instance.GetRewardList().Add(new RewardList(new int[] { 0, 50 }));
		UserStatusManager.Instance.GetRewardList().Add(new RewardList(new int[] { 70 }));
		UserStatusManager.Instance.SaveData();
		string shown = StartWith();
		Assert.Contains(Root + "RewardView(Clone)/gridRect/rewardCell(Clone)/number: Text \"x50\"", shown);
		Player.Click("RewardView(Clone)/closeButton");
		Player.Wait(1f);
		Assert.Contains(Root + "RewardView(Clone)/gridRect/rewardCell(Clone)/number: Text \"x70\"", Player.Show());
	}

	[Fact]
	public void EightDaysAwayBringTheBiggestWelcomeBackGift()
	{
		// A last play eight days back brings the welcome-back gift: coins rise from 25 to 425, and
		// lives reach 10, five more than the full five.
		string shown = StartWith((UserStatus.StatusType.MainLevel, 2), (UserStatus.StatusType.LastPlayTick, DateTime.Now.AddDays(-8).Ticks));
		Assert.Contains(Root + "WelcomebackView(Clone)/coins/number: Text \"x400\"", shown);
		Assert.Contains(Root + "WelcomebackView(Clone)/unlimited/number: Text \"x2h\"", shown);
		Assert.Equal(25 + 400, Count(1));
		Assert.Equal(3, Count(401));
		Assert.Equal(5 + 5, Count(4));
		Assert.True(UserStatusManager.Instance.HaveUnlimitedStamina());
		Assert.Contains("GameInitLoading/Content/TopMenu/diamond: Text \"425\"", shown);
		Assert.Contains("GameInitLoading/Content/Heart/staminaInfo: Text \"2h\"", shown);

		// The unlimited lives come next, then the play button can be pressed.
		Player.Click("UIWelcomebackView.Close");
		Player.Wait(1f);
		// The unlimited-lives view opens only after the welcome-back view closes. A result
		// starting with "clicked" shows it was there to press.
		Assert.StartsWith("clicked", Player.Click("UnlimitedView(Clone)/closeButton"));
		Player.Wait(1f);
		Assert.Contains("GameInitLoading/JumpToNextScene2: Button, Text \"Level 3\"", Player.Show());
	}

	[Fact]
	public void TheSeventhLoginDayGivesItsRewardsOnce()
	{
		// Six accumulated logins with the last one yesterday make today the seventh day.
		string shown = StartWith((UserStatus.StatusType.MainLevel, 10), (UserStatus.StatusType.AccumulateLogin, 6),
			(UserStatus.StatusType.LastLoginTime, DateTime.Now.Date.AddDays(-1).Ticks));
		Assert.Contains(Root + "LoginBonusView(Clone)/EntryText: Text \"You got a gift for logged in <color=#fe69d6><size=60>7</size></color> days\"", shown);
		Assert.Contains(Root + "LoginBonusView(Clone)/GiftImages/coins/number: Text \"x100\"", shown);
		Assert.Contains(Root + "LoginBonusView(Clone)/GiftImages/unlimited/number: Text \"x30min\"", shown);
		Assert.Equal(25 + 100, Count(1));
		Assert.Equal(2, Count(401));
		Assert.True(UserStatusManager.Instance.HaveUnlimitedStamina());
		Player.Click("Claim");
		Player.Wait(1f);
		Assert.DoesNotContain("LoginBonusView", Player.Show());

		// The game quit and started again the same day: no second gift.
		Restart();
		// The save now records today's login, so this same-day start shows no bonus and coins stay
		// at 125.
		Player.LoadScene("GameInitLoading");
		Player.Wait(8f);
		Assert.DoesNotContain("LoginBonusView", Player.Show());
		Assert.Equal(25 + 100, Count(1));
	}

	/// <summary>A player with coins and no lives presses play.</summary>
	static void PlayWithNoLives(int coins)
	{
		// Setting StaminaTicksUTC to now starts the refill timer at this moment, which is why the
		// views read 29 or 30 minutes.
		StartWith((UserStatus.StatusType.MainLevel, 1), (UserStatus.StatusType.StaminaTicksUTC, DateTime.UtcNow.Ticks));
		UserItemManager.Instance.TryRemoveItem(4, 5);
		// The coins are moved from the starting 25 to exactly the amount asked: 100 adds 75, and
		// 10 removes 15.
		if (coins > 25)
			UserItemManager.Instance.AddItem(1, coins - 25);
		else
			UserItemManager.Instance.TryRemoveItem(1, 25 - coins);
		Player.Wait(1f);
		Assert.Contains("GameInitLoading/Content/Heart/staminaText: Text \"0\"", Player.Show());
		Player.Click("JumpToNextScene2");
		Player.Wait(1f);
	}

	[Fact]
	public void WithNoLivesPlayOpensTheRefillAndCoinsFillTheLivesThenTheLevel()
	{
		PlayWithNoLives(100);
		string shown = Player.Show();
		// The refill costs 60, so 100 coins leave 40 after the purchase.
		Assert.Contains(Root + "RestoreLifeView/price: Text \"60\"", shown);
		Assert.Matches("RestoreLifeView/nextTimeLabel: Text \"(29|30):", shown);
		Assert.Contains("GameInitLoading/Content/Heart/staminaInfo: Text \"29:", shown);

		// Closed by hand, the refill starts no level; the next play opens it again.
		Player.Click("UIRestoreLifeView.ManualClose");
		Player.Wait(1f);
		Assert.DoesNotContain("LevelView", Player.Show());
		Player.Click("JumpToNextScene2");
		Player.Wait(1f);

		Player.Click("UIRestoreLifeView.PurchaseLife");
		Player.Wait(1f);
		shown = Player.Show();
		Assert.DoesNotContain("RestoreLifeView", shown);
		Assert.Contains(Root + "StartLevelView(Clone)/Start: Button", shown);
		Assert.Contains("GameInitLoading/Content/TopMenu/diamond: Text \"40\"", shown);
		Assert.Contains("GameInitLoading/Content/Heart/staminaText: Text \"5\"", shown);
		// Counts are read through a new UserItem(0) as well as from the UI.
		Assert.Equal(5, new UserItem(0).GetUserItemNumber(4));
		Assert.Equal(40, new UserItem(0).GetUserItemNumber(1));
	}

	[Fact]
	public void TooFewCoinsOpenTheShopAndAnAdGivesALife()
	{
		bool shop = false;
		PlayWithNoLives(10);
		// The listener is added after PlayWithNoLives, so only the purchase attempt can set the
		// flag. With 10 coins, below the 60 price, neither coins nor lives change.
		CitrusEventManager.instance.AddListener<ShowDiamondEvent>(e => shop = true);
		Player.Click("UIRestoreLifeView.PurchaseLife");
		Assert.True(shop);
		Assert.Equal(0, Count(4));
		Assert.Equal(10, Count(1));

		Assert.Equal("called UIRestoreLifeView.WatchAd", Player.Click("UIRestoreLifeView.WatchAd"));
		Player.Wait(2f);
		Assert.Equal(1, Count(4));
		Assert.DoesNotContain("RestoreLifeView", Player.Show());
		Assert.Contains("GameInitLoading/Content/Heart/staminaText: Text \"1\"", Player.Show());
		Assert.Contains(Root + "StartLevelView(Clone)/Start: Button", Player.Show());
	}

	[Fact]
	public void TheCountDownGiftIsShownAndGivenOnceTheCountDownIsOver()
	{
		// A count-down tick an hour ahead keeps the gift closed, so its view has no open button.
		StartWith((UserStatus.StatusType.CountDownTick, DateTime.Now.AddHours(1).Ticks), (UserStatus.StatusType.CountDownGift, 11));
		Player.Click("GameInitLoading.ClickCountDown");
		Player.Wait(1f);
		string shown = Player.Show();
		Assert.Contains(Root + "CountDownView(Clone)/reward/hammers: Image item_401", shown);
		Assert.Contains(Root + "CountDownView(Clone)/reward/number: Text \"x1\"", shown);
		Assert.DoesNotContain("openButton", shown);
		Player.Click("UICountDownView.Close");
		Player.Wait(1f);

		// Once the count-down is over the label reads "Open", and the gift is given once.
		UserStatusManager.Instance.SetCountDownTick(DateTime.Now.AddSeconds(-1).Ticks);
		Player.Wait(1f);
		Assert.Contains("GameInitLoading/CountDownLabel: Text \"Open\"", Player.Show());
		Player.Click("GameInitLoading.ClickCountDown");
		Player.Wait(1f);
		Assert.StartsWith("clicked", Player.Click("openButton"));
		Player.Wait(1f);
		Assert.DoesNotContain("CountDownView", Player.Show());
		Player.Click("GameInitLoading.ClickCountDown");
		Player.Wait(1f);
		Assert.DoesNotContain("CountDownView", Player.Show());
		Assert.Equal(1, Count(401));
		// Opening the gift sets the tick to -1, so a later tap shows no view and the hammer count
		// stays at 1.
		Assert.Equal(-1, new UserStatus(0).Status[(int)UserStatus.StatusType.CountDownTick]);
	}
}
