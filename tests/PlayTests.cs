/*
 * Plays through the main flow of a level. It covers the start view and its booster, entry costing
 * a life and the booster, the hub after a tap, pause toggles, quitting with confirmation, retry
 * with and without a life, and the first-level comic and tutorial. It also checks the hammer, a
 * locked or empty booster and its purchase, and the broom and paint. `Play` opens a level
 * directly, `BoardTests.Lay` sets block colours, and lives are item 4 throughout.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>From the menu into a level, boosters, pause, quit and retry, the tutorial.</summary>
public class PlayTests : GameTest
{
	/// <summary>
	/// Path prefix of the start view's texts as `Player.Show` lists them.
	/// </summary>
	const string View = "GameInitLoading/root/StartLevelView(Clone)/";

	static int Count(int item) { return UserItemManager.Instance.GetCount(item); }

	[Fact]
	public void PlayShowsTheLevelAndItsStartSpendsALifeAndTheBoosterIntoTheLevel()
	{
		// Eight seconds lets the menu finish loading before the Play button is clicked.
		Player.LoadScene("GameInitLoading");
		Player.Wait(8f);
		UserItemManager.Instance.AddItem(UserItemManager.preItem3, 1);
		Player.Click("JumpToNextScene1");
		Player.Wait(1f);
		string shown = Player.Show();
		Assert.Contains(View + "FontSetter: Text \"1\"", shown);
		Assert.Contains(View + "Target0: Image PuzzleNodeNormalBlue, Text \"10\"", shown);
		Assert.Contains(View + "Booster0/Plus: Text \"+\"", shown);
		Assert.Contains(View + "Booster2/Count: Text \"1\"", shown);

		// Booster slot 2 is the `preItem3` just added; its count shows 1.
		Player.Click("UIStartLevelView.SelectBooster", "2");
		Player.Click("UIStartLevelView.EnterLevel");
		Player.Wait(2f);
		Assert.Equal("GameMain", Engine.ActiveScene);
		shown = Player.Show();
		Assert.Contains("GameMain/puzzleHub/LevelNumber: Text \"1\"", shown);
		Assert.Contains("GameMain/puzzleHub/puzzleCounter/Target0: Image PuzzleNodeNormalBlue, Text \"10\"", shown);
		Assert.Contains("GameMain/MoveNumber: Text \"15\"", shown);
		Assert.Contains("GameMain/ScoreBar/text: Text \"0/150\"", shown);
		// Entering spends one life and the selected booster, leaving four lives and no `preItem3`.
		Assert.Equal(new[] { 4, 0 }, new[] { Count(4), Count(UserItemManager.preItem3) });
		// The saved item count matches, so the spent life is written to the save.
		Assert.Equal(4, new UserItem(0).GetUserItemNumber(4));

		// The hub follows a tap of ten blue blocks, and praises it.
		PuzzleSceneInstance board = GameMain.Instance.GetScene(0).SceneInstance;
		// Ten touching blues: one move (15 to 14), 100 points, and the blue target from 10 to 0.
		BoardTests.Lay(board, (0, 0), (1, 0), (2, 0), (3, 0), (4, 0), (5, 0), (0, 1), (1, 1), (2, 1), (3, 1));
		Player.Click("Node_0_0");
		shown = Player.Show();
		Assert.Contains("GameMain/MoveNumber: Text \"14\"", shown);
		Assert.Contains("GameMain/ScoreBar/text: Text \"100/150\"", shown);
		Assert.Contains("GameMain/puzzleHub/puzzleCounter/Target0: Image PuzzleNodeNormalBlue, Text \"0\"", shown);
		Assert.True(Object.FindObjectOfType<UIPlayerAdmire>().PlayerAdmirePlaying());
	}

	[Fact]
	public void PauseTogglesThenQuitAsksFirstAndGoesBackToTheMenu()
	{
		Play(1);
		Player.Click("UIPuzzleHub.ShowPauseView");
		Player.Wait(0.2f);
		Assert.Contains("GameMain/PauseView/MusicOn: Button", Player.Show());
		Player.Click("UIPuzzleGamePause.MusicBtn");
		Player.Click("UIPuzzleGamePause.SoundBtn");
		Player.Click("UIPuzzleGamePause.ChangeNotification");
		Assert.Contains("GameMain/PauseView/MusicOff: Button", Player.Show());
		// Each of the three toggles turns off in one click.
		Assert.Equal(new[] { false, false, false }, new[] { UserStatusManager.Instance.GetMusicToggle(),
			UserStatusManager.Instance.GetSoundToggle(), UserStatusManager.Instance.GetNotificationToggle() });
		Player.Wait(0.5f);
		// Music volume reaches 0 within half a second of muting.
		Assert.Equal(0f, GameSoundManager.Instance.musicSource.volume);

		Player.Click("UIPuzzleGamePause.QuitLevel");
		Player.Wait(0.5f);
		string shown = Player.Show();
		Assert.DoesNotContain("PauseView", shown);
		Assert.Contains("GameMain/ConfirmationView/infoText: Text \"Leave the level? The life it took is lost.\"", shown);
		Player.Click("ConfirmationView/yesButton");
		Player.Wait(1f);
		Assert.Equal("GameInitLoading", Engine.ActiveScene);
	}

	[Fact]
	public void ACancelledQuitPlaysOnAndRetryStartsTheLevelAgainForALife()
	{
		Play(1);
		Player.Click("UIPuzzleHub.ShowPauseView");
		Player.Wait(0.2f);
		Player.Click("UIPuzzleGamePause.QuitLevel");
		Player.Wait(0.5f);
		Player.Click("ConfirmationView/noButton");
		Player.Wait(1f);
		Assert.Equal(GameMain.GameState.Running, GameMain.Instance.State);
		Assert.DoesNotContain("ConfirmationView", Player.Show());

		// Three moves spent leave seven; retry must restore the full ten.
		GameMain.Instance.AddMoveStep(3);
		Player.Click("UIPuzzleHub.ShowPauseView");
		Player.Wait(0.2f);
		Player.Click("UIPuzzleGamePause.ResetLevel");
		Player.Wait(1.5f);
		Assert.Equal(10, GameMain.Instance.Level.GetLimitCounter(GameMain.LimitType.Move));
		// Entering took one life and retry another, leaving three.
		Assert.Equal(3, Count(4));
	}

	[Fact]
	public void RetryWithoutALifeOpensTheLivesViewAndStartsNothing()
	{
		Play(1);
		// All lives are removed so retry cannot start the level.
		UserItemManager.Instance.TryRemoveItem(4, Count(4));
		GameMain.Instance.AddMoveStep(3);
		Player.Click("UIPuzzleHub.ShowPauseView");
		Player.Wait(0.2f);
		Player.Click("UIPuzzleGamePause.ResetLevel");
		Player.Wait(1.5f);
		Assert.Contains("GameMain/RestoreLifeView/price: Text", Player.Show());
		// With no life the level is not restarted: the seven moves stay.
		Assert.Equal(7, Moves());
		Assert.Equal(0, Count(4));
	}

	[Fact]
	public void TheFirstLevelTellsItsComicThenItsTipOnce()
	{
		Play(1);
		Assert.Contains("GameMain/Comic(Clone)/Page: Text", Player.Show());
		Player.Wait(2.4f);
		string shown = Player.Show();
		Assert.DoesNotContain("Comic", shown);
		Assert.Contains("GameMain/TutorialMask(Clone): Button (not interactable)", shown);
		Assert.Contains("GameMain/TutorialMask(Clone)/Tip: Text \"Tap two or more touching blocks of one colour\"", shown);
		// While the tip is shown the board carries one extra Canvas; it is removed once the mask
		// is tapped.
		Assert.Single(GameObject.Find("GameMain/Board").GetComponents<Canvas>());
		Player.Wait(0.5f);
		Assert.StartsWith("clicked", Player.Click("TutorialMask(Clone)"));
		Player.Wait(0.1f);
		Assert.DoesNotContain("TutorialMask", Player.Show());
		Assert.Empty(GameObject.Find("GameMain/Board").GetComponents<Canvas>());

		// Told once: the level again has no tutorial, the next one its own tip.
		Restart();
		Play(1);
		Player.Wait(3f);
		Assert.DoesNotContain("Tutorial", Player.Show());
		Play(2);
		Assert.Contains("GameMain/TutorialMask(Clone)/Tip: Text \"Stuck? Tap the hammer, then any block\"", Player.Show());
	}

	[Fact]
	public void AHammerPopsTheTappedBlockTheFreeOneFirstThenOneOfTheStock()
	{
		UserItemManager.Instance.AddItem(UserItemManager.hammerId, 1);
		UserItemManager.Instance.AddItem(UserItemManager.preItem1, 1);
		Play(1, 0);
		PuzzleSceneInstance board = GameMain.Instance.GetScene(0).SceneInstance;
		// First pass uses the free hammer, so the saved stock stays 1; the second takes it to 0.
		for (int use = 0; use < 2; use++)
		{
			PuzzleNodeInstance node = board.GetBlockFromCoord(new Vector2(2, 2)).StayingNode;
			Assert.StartsWith("clicked", Player.Click("Hammer"));
			Assert.True(GameMain.Instance.IsPicking());
			Assert.True(GameObject.Find("GameMain/TopInfo/InfoObj").GetComponent<Animator>().GetBool("bOn"));
			Player.Click("Node_2_2");
			Player.Wait(1.5f);
			// A new node at (2,2) shows the tapped block was popped and replaced.
			Assert.NotSame(node, board.GetBlockFromCoord(new Vector2(2, 2)).StayingNode);
			Assert.Equal(10 * (use + 1), GameMain.Instance.Level.GameScore);
			Assert.Equal(1 - use, new UserItem(0).GetUserItemNumber(UserItemManager.hammerId));
		}
		// Hammers cost no move: the ten moves stay.
		Assert.Equal(10, GameMain.Instance.Level.GetLimitCounter(GameMain.LimitType.Move));
	}

	[Fact]
	public void ALockedBoosterDoesNothingAnEmptyOneOffersItselfAndOneBoughtStartsPicking()
	{
		Play(1);
		// Broom is locked here: the click lands but neither picking nor a purchase view starts.
		Assert.StartsWith("clicked", Player.Click("Broom"));
		Player.Wait(0.5f);
		Assert.False(GameMain.Instance.IsPicking());
		Assert.DoesNotContain("BattleItemPurchaseView", Player.Show());

		Player.Click("Hammer");
		Player.Wait(0.5f);
		string shown = Player.Show();
		Assert.False(GameMain.Instance.IsPicking());
		Assert.Contains("BattleItemPurchaseView(Clone)/itemName: Text \"Hammer\"", shown);
		Assert.Contains("BattleItemPurchaseView(Clone)/price: Text \"20\"", shown);
		Assert.Contains("BattleItemPurchaseView(Clone)/itemImage: Image item_401", shown);
		Player.Click("UIBattleItemView.Purchase");
		Player.Wait(0.5f);
		Assert.DoesNotContain("BattleItemPurchaseView", Player.Show());
		// Paying the 20-coin price leaves item 1 at five, and one hammer is saved.
		Assert.Equal(new[] { 5, 1 }, new[] { Count(1), new UserItem(0).GetUserItemNumber(UserItemManager.hammerId) });
		Assert.True(GameMain.Instance.IsPicking());

		// Too few coins for another: the coin shop is asked for.
		bool shop = false;
		PelviRio.CitrusEventManager.instance.AddListener<ShowDiamondEvent>(e => shop = true);
		// A second purchase with five coins raises the shop event and buys nothing.
		GameMain.Instance.battleItemView.Purchase();
		Assert.True(shop);
		Assert.Equal(1, Count(UserItemManager.hammerId));
	}

	[Fact]
	public void TheBroomPopsExactlyItsRowAndThePaintExactlyItsColour()
	{
		UserItemManager.Instance.AddItem(UserItemManager.battleItem2, 1);
		UserItemManager.Instance.AddItem(UserItemManager.battleItem3, 1);
		Play(3);
		PuzzleSceneInstance board = GameMain.Instance.GetScene(0).SceneInstance;
		// Laying with no coordinates sets the board's colours before the row is recorded.
		BoardTests.Lay(board);
		PuzzleNodeInstance[] nodes = GameObject.Find("GameMain/Board").GetComponentsInChildren<PuzzleNode>().Select(n => n.Node).ToArray();
		PuzzleNodeInstance[] row = nodes.Where(n => n.StayingBlock.Coord.y == 2).ToArray();
		Player.Click("Broom");
		Player.Click("Node_4_2");
		Player.Wait(1.5f);
		// Only the eight blocks of row 2 are empty, worth 80 points at ten each.
		Assert.Equal(row, nodes.Where(n => n.StayingBlock == null));
		Assert.Equal(80, GameMain.Instance.Level.GameScore);

		// Two blocks of one colour are laid apart, so paint must find them by colour and not by
		// touch; they add 20 points.
		BoardTests.Lay(board, (1, 4), (6, 1));
		Player.Click("Paint");
		Player.Click("Node_1_4");
		Player.Wait(5f);
		Assert.Equal(100, GameMain.Instance.Level.GameScore);
		// Both items are used up and level 3's twenty moves are untouched.
		Assert.Equal(new[] { 0, 0, 20 }, new[] { Count(UserItemManager.battleItem2), Count(UserItemManager.battleItem3), GameMain.Instance.Level.GetLimitCounter(GameMain.LimitType.Move) });
	}
}
