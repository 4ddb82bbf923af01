/*
 * Drives a level to its end and checks what follows: the win view and its saved stars, the spin
 * wheel shown when all fifteen stars are earned, and the out-of-moves flow. That flow covers
 * buying five moves with coins, refusing the offer into the fail view, retrying, the hot pack
 * offer from level ten on, and the coin shop plus ad when coins are short. Boards are laid with
 * `BoardTests.Lay` and taps go through `Player`. `Random.seed` is set before each spin so the
 * wheel's stopping angle can be asserted.
 */
using UnityEngine;
using Xunit;

/// <summary>A won level and the spin wheel it shows; out of moves, +5 moves and the fail view.</summary>
public class LevelEndTests : GameTest
{
	/// <summary>Taps a pair of blue nodes, one move.</summary>
	static void TapPair(PuzzleSceneInstance board)
	{
		// Lays two touching blue blocks at the corner so one tap clears them and spends exactly
		// one move.
		BoardTests.Lay(board, (0, 0), (1, 0));
		Player.Click("Node_0_0");
		Player.Wait(1);
	}

	[Fact]
	public void AWonLevelShowsItsStarsSavesThemAndNextLeavesTheLevel()
	{
		PuzzleSceneInstance board = Play(1);
		// Six blues are laid and tapped, then four more; the stars earned from these two taps are
		// what the end view and save are checked against.
		BoardTests.Lay(board, (0, 0), (1, 0), (2, 0), (3, 0), (4, 0), (5, 0));
		Player.Click("Node_0_0");
		BoardTests.Lay(board, (0, 0), (1, 0), (2, 0), (3, 0));
		Player.Click("Node_0_0");
		Player.Wait(2);
		string view = Player.Show();
		Assert.Contains("GameMain/GameEndView(Clone)/levelNum: Text \"1\"", view);
		Assert.Contains("GameMain/GameEndView(Clone)/StarText: Text \"2/15\"", view);
		Assert.Contains("GameMain/GameEndView(Clone)/Next: Button", view);

		Player.Click("UIPuzzleGameEnd.OnPressNext");
		Player.Wait(1);
		Assert.Equal("GameInitLoading", Engine.ActiveScene);
		// Restart reloads from the save, so the asserts after it read persisted progress: level 1
		// cleared with two stars.
		Restart();
		Assert.Equal(1, UserStatusManager.Instance.GetClearedLevel());
		Assert.Equal(2, UserDataManager.Instance.LevelDataSave.GetLevelStarNum(1));
	}

	/// <summary>Levels 1-4 at three stars each, then level 5 won with three: the level end spins the board.</summary>
	static UISpinGame WinFifteenStars()
	{
		// Levels 1 to 4 at three stars each give twelve; winning level 5 with three more makes the
		// fifteen the spin wheel needs.
		UserStatusManager.Instance.SetClearedLevel(4);
		for (int level = 1; level <= 4; level++)
			UserDataManager.Instance.LevelDataSave.SetLevelStarNum(level, 3);
		Play(5);
		// Score and both target counts are added directly so level 5 ends as a win without
		// tapping.
		GameMain.Instance.Level.AddScore(600);
		GameMain.Instance.Level.AddTargetCount(GameMain.TargetType.Blue, 20);
		GameMain.Instance.Level.AddTargetCount(GameMain.TargetType.Purple, 20);
		// The seed is set before the wheel spins so its result and angle repeat.
		Random.seed = 0;
		Player.Wait(1);
		return Object.FindObjectOfType<UISpinGame>();
	}

	[Fact]
	public void FifteenStarsSpinTheBoardForItsRewardAndTheLastLevelTellsAllAreDone()
	{
		WinFifteenStars();
		Assert.Equal(1, UserItemManager.Instance.GetCount(502));
		string view = Player.Show();
		Assert.Contains("GameMain/GameEndView(Clone)/StarText: Text \"15/15\"", view);
		// No Next button appears until the wheel has been spun.
		Assert.DoesNotContain("GameEndView(Clone)/Next", view);

		Player.Click("UISpinGame.StartSpin");
		Player.Wait(4);
		view = Player.Show();
		Assert.Contains("GameEndView(Clone)/enterAnimation/SpinBoard(Clone)/rewardImage: Image spin_bomb", view);
		Assert.Contains("GameMain/GameEndView(Clone)/Next: Button", view);
		Player.Click("UISpinGame.Quit");
		Player.Click("UIPuzzleGameEnd.OnPressNext");
		Player.Wait(1);
		view = Player.Show();
		Assert.DoesNotContain("SpinBoard", view);
		Assert.Contains("FinishAllLevelView(Clone)/infoText: Text \"Memorable moment!", view);
		Player.Click("UIFinishAllLevelView.Close");
		Player.Wait(1);
		Assert.Equal("GameInitLoading", Engine.ActiveScene);
	}

	[Fact]
	public void TheWheelStopsOnItsSlotAndTheAdSpinAddsItsReward()
	{
		UISpinGame spin = WinFifteenStars();
		Player.Click("UISpinGame.StartSpin");
		Player.Wait(4);
		// With seed 0 the wheel stops at 45 degrees.
		Assert.Equal(45f, spin.manualSpinPart.transform.localEulerAngles.z);
		Assert.Contains("SpinBoard(Clone)/freeButton: Button", Player.Show());

		int lives = UserItemManager.Instance.GetCount(4);
		// Seed 3 makes the ad spin land on a life, ending at 225 degrees.
		Random.seed = 3;
		Player.Click("UISpinGame.FreeSpin");
		Player.Wait(1);
		Assert.Equal(lives + 1, UserItemManager.Instance.GetCount(4));
		Assert.Contains("SpinBoard(Clone)/rewardImage: Image spin_life", Player.Show());
		Player.Wait(3);
		Assert.Equal(225f, spin.manualSpinPart.transform.localEulerAngles.z);
		Assert.False(spin.gameObject.activeSelf);
	}

	static int Coins()
	{
		return UserItemManager.Instance.GetCount(JellyData.Diamond);
	}

	[Fact]
	public void OutOfMovesFiveAreBoughtThenARefusedOfferLosesToTheFailViewWhoseRetryRestarts()
	{
		PuzzleSceneInstance board = Play(1);
		// Adds the difference to 100, which may be negative, so the player holds exactly 100
		// coins.
		UserItemManager.Instance.AddItem(JellyData.Diamond, 100 - Coins());
		// Level 1 starts with ten moves here; spending nine leaves one for `TapPair` to use up.
		GameMain.Instance.AddMoveStep(9);
		TapPair(board);
		string view = Player.Show();
		Assert.Contains("GameMain/PlusStepView(Clone)/normalPrice: Text \"90\"", view);
		Assert.Contains("GameMain/PlusStepView(Clone)/currentDiamondText: Text \"100\"", view);
		Player.Click("UIPlusStepView.AddStep");
		Player.Wait(1);
		Assert.Equal(5, Moves());
		// 100 minus the 90 price leaves 10 coins.
		Assert.Equal(10, Coins());
		Assert.DoesNotContain("PlusStepView", Player.Show());

		// Four of the five bought moves are spent so the next tap runs out again; the second offer
		// costs 150.
		GameMain.Instance.AddMoveStep(4);
		TapPair(board);
		Assert.Contains("PlusStepView(Clone)/normalPrice: Text \"150\"", Player.Show());
		Player.Click("UIPlusStepView.Close");
		Player.Wait(1);
		view = Player.Show();
		Assert.DoesNotContain("PlusStepView", view);
		Assert.Contains("GameMain/FailView(Clone)/FontSetter: Text \"1\"", view);
		Assert.Equal(GameMain.GameState.GameOver, GameMain.Instance.State);

		Player.Click("UIFailView.Retry");
		Player.Wait(1);
		// Retry gives the level's ten moves back and a running game.
		Assert.Equal(10, Moves());
		Assert.Equal(GameMain.GameState.Running, GameMain.Instance.State);
	}

	[Fact]
	public void FromLevelTenTheFailViewOffersTheHotPackForAnHour()
	{
		PuzzleSceneInstance board = Play(1);
		// Raising the cleared level to 10 mid-level is enough for the fail view to show the hot
		// pack.
		UserStatusManager.Instance.SetClearedLevel(10);
		GameMain.Instance.AddMoveStep(9);
		TapPair(board);
		Player.Click("UIPlusStepView.Close");
		Player.Wait(1);
		string view = Player.Show();
		Assert.Contains("FailView(Clone)/bottomAnchor/HotCell(Clone)/bannerImage: Image hot_welcome", view);
		// The timer reads just under one hour.
		Assert.Contains("FailView(Clone)/bottomAnchor/HotCell(Clone)/timer: Text \"(00:59:59)\"", view);
	}

	[Fact]
	public void WithTooFewCoinsTheOfferRaisesTheShopAndAnAdGivesTheMoves()
	{
		PuzzleSceneInstance board = Play(1);
		int coins = Coins();
		bool shop = false;
		PelviRio.CitrusEventManager.instance.AddListener<ShowDiamondEvent>(e => shop = true);
		GameMain.Instance.AddMoveStep(9);
		TapPair(board);
		Player.Click("UIPlusStepView.AddStep");
		Assert.True(shop);
		// With too few coins, AddStep only raises the shop event: no moves are given and no coins
		// taken.
		Assert.Equal(0, Moves());
		Assert.Equal(coins, Coins());
		Player.Wait(1);
		string view = Player.Show();
		Assert.Contains("PlusStepView", view);
		Assert.Contains("GameMain/DiamondView/grid/cellPrefab(Clone)/priceText: Text \"$1.99\"", view);

		Player.Click("UIPlusStepView.WatchAd");
		Player.Wait(1);
		Assert.Equal(5, Moves());
		Assert.Equal(GameMain.GameState.Running, GameMain.Instance.State);
		Assert.DoesNotContain("PlusStepView", Player.Show());
	}
}
