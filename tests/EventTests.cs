using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The weekly event's entry from the menu, its levels won and lost, its tickets restored for coins, its rewards per step.</summary>
public class EventTests : GameTest
{
	const string Root = "GameInitLoading/root/";

	/// <summary>A player with these cleared levels, chick tickets and coins at the menu.</summary>
	static void StartWith(int cleared, int tickets, int coins)
	{
		StartWith((UserStatus.StatusType.MainLevel, cleared), (UserStatus.StatusType.ChickTicket, tickets),
			(UserStatus.StatusType.ChickTick, System.DateTime.Now.Ticks));
		UserItemManager.Instance.AddItem(UserItemManager.diamondId, coins - UserItemManager.Instance.GetCount(UserItemManager.diamondId));
	}

	[Fact]
	public void WithoutATicketTheBadgesAreRestoredForCoinsAndTheEventLevelStarts()
	{
		StartWith(15, 0, 125);
		Player.Click("GameInitLoading.OnStartSpecialLevel");
		Player.Wait(1f);
		Assert.Contains(Root + "ChickEnterView(Clone)/ticketText: Text \"0\"", Player.Show());
		Assert.Contains(Root + "ChickEnterView(Clone)/progressText: Text \"0/6\"", Player.Show());

		Player.Click("UIChickEnterView.OnEnterLevel");
		Player.Wait(1f);
		Assert.Contains(Root + "RestoreBadgeView(Clone)/timerText: Text \"<color=#E19747FF>Next try in:</color> <size=30>07h59m</size>\"", Player.Show());
		Player.Click("UIRestoreBadgeView.PurchaseTicket");
		Player.Wait(1f);
		// Three bought, one taken by the level's start.
		Assert.Equal(2, UserStatusManager.Instance.GetChickTicket());
		Assert.Equal(25, UserItemManager.Instance.GetCount(UserItemManager.diamondId));
		Assert.DoesNotContain("RestoreBadgeView", Player.Show());
		Assert.DoesNotContain("ChickEnterView", Player.Show());
		Assert.Equal(SpecialLevelType.SpecialLevelTypeChick, GameLevelManager.Instance.SpecialLevel);
		Player.Wait(2f);
		Assert.Equal("GameMain", Engine.ActiveScene);
	}

	/// <summary>From the menu into the event level, whose start takes a medal.</summary>
	static void EnterEventLevel()
	{
		Player.Click("GameInitLoading.OnStartSpecialLevel");
		Player.Wait(1f);
		Player.Click("UIChickEnterView.OnEnterLevel");
		Player.Wait(3f);
	}

	/// <summary>The event level is won (its targets met); gives its end view, then Next leads back to the menu.</summary>
	static string WinEventLevel()
	{
		EnterEventLevel();
		foreach (LevelData.TargetData target in GameMain.Instance.Level.Data.Targets)
			GameMain.Instance.Level.AddTargetCount(target.Type, target.Count);
		Player.Wait(1f);
		string view = Player.Show();
		Player.Click("UIPuzzleGameEnd.OnPressNext");
		Player.Wait(3f);
		return view;
	}

	/// <summary>The event level is lost out of moves (the running game checks the medals' wait every 5 s); gives the +5 offer, refused, then the fail view leads back to the menu.</summary>
	static string LoseEventLevel()
	{
		EnterEventLevel();
		Player.Wait(5f);
		GameMain.Instance.AddMoveStep(Moves() - 1);
		BoardTests.Lay(GameMain.Instance.GetScene(0).SceneInstance, (0, 0), (1, 0));
		Player.Click("Node_0_0");
		Player.Wait(1f);
		string offer = Player.Show();
		Player.Click("UIPlusStepView.Close");
		Player.Wait(1f);
		Player.Click("UIFailView.Close");
		Player.Wait(3f);
		return offer;
	}

	static (int tickets, int progress) Chick()
	{
		return (UserStatusManager.Instance.GetChickTicket(), UserStatusManager.Instance.GetChickProgress());
	}

	[Fact]
	public void WonEventLevelsMoveItOnAStageALostOneCostsAMedalAndLosingTheLastStartsItAgain()
	{
		StartWith(15, 2, 0);
		UserStatusManager.Instance.SetChickTick(0);
		Assert.Contains("GameMain/GameEndView(Clone)/levelNum: Text \"1\"", WinEventLevel());
		Assert.Contains("GameMain/GameEndView(Clone)/levelNum: Text \"2\"", WinEventLevel());
		Player.Click("GameInitLoading.OnStartSpecialLevel");
		Player.Wait(1f);
		Assert.Contains(Root + "ChickEnterView(Clone)/ticketText: Text \"2\"", Player.Show());
		Assert.Contains(Root + "ChickEnterView(Clone)/progressText: Text \"2/6\"", Player.Show());
		Assert.Equal(15, UserStatusManager.Instance.GetClearedLevel());

		// Lost with a medal left: the +5 offer warns of it, and given up, the medal its start took stays spent.
		Assert.Contains("PlusStepView(Clone)/extraText: Text \" If you give up now, \\nyou will lose <color=#FE69D6FF>1</color> medal!\"", LoseEventLevel());
		Assert.Equal((1, 2), Chick());

		// The last medal's start begins the wait; lost, the event starts again from its first stage.
		Assert.Contains("PlusStepView(Clone)/extraText: Text \"If you give up now, you will\\nstart from the first level\\nafter waiting.\"", LoseEventLevel());
		Assert.Equal((0, 0), Chick());
		Assert.Equal(System.DateTime.Now.Ticks, UserStatusManager.Instance.GetChickTick(), 600000000.0);
	}

	[Fact]
	public void LowLevelsAreRefusedAndTheSunflowerViewShowsStepsRanksAndABoughtTicket()
	{
		// The tester's facebook.json names Ann, a friend with sunflowers; the player stays logged out.
		System.IO.File.WriteAllText(System.IO.Path.Combine(SaveFolder, "facebook.json"),
			"""{"id":"10","name":"Mia","friends":[{"id":"11","name":"Ann","picture":"","progress":4,"stars":[3],"scores":[0],"sunflower":30}],"mail":[]}""");
		StartWith(10, 3, 150);
		Player.Click("GameInitLoading.OnStartSpecialLevel");
		Player.Wait(1f);
		Assert.Contains(Root + "CommonPopUpView/messageText: Text \"Complete level 15 to unlock Event!\"", Player.Show());
		UserStatusManager.Instance.SetClearedLevel(15);
		UserStatusManager.Instance.SetChickProgress(6);
		Player.Click("GameInitLoading.OnStartSpecialLevel");
		Player.Wait(1f);
		Assert.Contains(Root + "ChickEnterViewComplete(Clone)/progressText: Text \"6/6\"", Player.Show());

		UserStatusManager.Instance.SetSunflowerTicket(0);
		UISunFlowerEnterView view = GameAssetManager.LoadGameObject("UI/Menu/SunflowerEnterView").GetComponent<UISunFlowerEnterView>();
		view.transform.SetParent(GameInitLoading.Instance.transform.Find("root"), false);
		view.Setup();
		view.Show();
		Player.Wait(1f);
		string shown = Player.Show();
		string[] steps = shown.Split('\n').Where(l => l.Contains("rewardPrefab(Clone)/")).Select(l => l.Substring(l.IndexOf("rewardPrefab(Clone)/") + 20)).ToArray();
		Assert.Equal(new[] { "unfinishGroup/count: Text \"x50\"", "progressText: Text \"0/10\"", "unfinishGroup/count#2: Text \"x1\"", "progressText#2: Text \"0/25\"" }, steps.Take(4));
		Assert.Contains("unfinishGroup/count#4: Text \"2h\"", steps);
		Assert.Contains(Root + "SunflowerEnterView(Clone)/ticketText: Text \"0\"", shown);
		// The ranking without an account: the friend by sunflowers, then the player unranked.
		Assert.Contains(Root + "SunflowerEnterView(Clone)/rankGrid/rankCell(Clone)/otherGroup/name: Text \"Ann\"", shown);
		Assert.Contains(Root + "SunflowerEnterView(Clone)/rankGrid/rankCell(Clone)/selfGroup/rank: Text \"not in the list\"", shown);
		Assert.Contains(Root + "SunflowerEnterView(Clone)/cdText: Text \"<color=#E09647>Next try in:</color>", shown);

		UIRestoreTicketView restore = GameAssetManager.LoadGameObject("UI/Menu/RestoreTicketView").GetComponent<UIRestoreTicketView>();
		restore.transform.SetParent(view.transform.parent, false);
		restore.Show();
		Player.Wait(1f);
		Player.Click("UIRestoreTicketView.PurchaseTicket");
		Player.Wait(1f);
		Assert.Equal(1, UserStatusManager.Instance.GetSunflowerTicket());
		Assert.Equal(50, UserItemManager.Instance.GetCount(UserItemManager.diamondId));
		Assert.DoesNotContain("SunflowerEnterView", Player.Show());
		Assert.Equal(SpecialLevelType.SpecialLevelTypeChick, GameLevelManager.Instance.SpecialLevel);
		Player.Wait(2f);
		Assert.Equal("GameMain", Engine.ActiveScene);
	}
}
