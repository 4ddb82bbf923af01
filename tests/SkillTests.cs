using System.Linq;
using UnityEngine;
using Xunit;
using Act = GameDataSkill.SkillActData;
using Value = PuzzleNodeInstance.NodeValue;

/// <summary>The pets the player wins at the claw machine join the board, and their skills act on it.</summary>
public class SkillTests : GameTest
{
	/// <summary>The game starts, the player wins these pets (their pieces, as the claw machine gives a
	/// prize), then plays the level.</summary>
	internal static PuzzleSceneInstance PlayWith(int level, params int[] pets)
	{
		StartWith();
		foreach (int pet in pets)
			UserItemManager.Instance.TryToExchangeOrAdd(GameSkillManager.Instance.LoadAlly(pet).PieceId[0], 1, out int _);
		return Play(level);
	}

	/// <summary>The pet at that place on the hub, with full MP, tapped.</summary>
	static void TapPet(int index, string name)
	{
		GameMain.Instance.GetScene(0).GetAlly(index).ForceMaxMP();
		Player.Click(name);
	}

	static PuzzleNodeInstance At(PuzzleSceneInstance board, int x, int y)
	{
		return board.GetBlockFromCoord(new Vector2(x, y)).StayingNode;
	}

	static Color Look(GameObject shown)
	{
		return shown.GetComponent<UnityEngine.UI.Image>().color;
	}

	/// <summary>Every node blue, so that a tap pops them all.</summary>
	static void AllBlue(PuzzleSceneInstance board)
	{
		BoardTests.Lay(board, Enumerable.Range(0, board.Width * board.Height).Select(i => (i % board.Width, i / board.Width)).ToArray());
	}

	[Fact]
	public void APetWonAtTheClawMachineFillsByPlayAndCastsAndASecondOneIsSold()
	{
		StartWith();
		Player.Click("GameInitLoading.ShowLottoryView", "true");
		Player.Wait(1.5f);
		Player.Click("UILottory.StartLottoryPaid", "true");
		UserItemManager.Instance.AddItem(1, 200);
		// After the tutorial's coins, two paid draws give the puppy's piece: the second is sold.
		Random.seed = 4;
		Player.Click("UILottory.StartLottoryPaid", "true");
		Random.seed = 4;
		Player.Click("UILottory.StartLottoryPaid", "true");
		Assert.Equal((1, 20), (UserItemManager.Instance.GetCount(703), UserItemManager.Instance.GetCount(5)));

		Restart();
		PuzzleSceneInstance board = Play(2);
		Assert.Contains("GameMain/puzzleHub/CharLocator/Pet_Puppy: Text \"0/15\", Button", Player.Show());
		Player.Click("Pet_Puppy");
		Assert.Equal(GameMain.GameState.Running, GameMain.Instance.State); // not cast without its MP
		foreach (int size in new[] { 6, 6, 3 })
		{
			BoardTests.Lay(board, Enumerable.Range(0, size).Select(x => (x, 0)).ToArray());
			Player.Click("Node_0_0");
		}
		Assert.Contains("Pet_Puppy: Text \"15/15\"", Player.Show());
		AllBlue(board);
		Player.Click("Pet_Puppy");
		Player.Wait(1.5f);
		Assert.Contains("Pet_Puppy: Text \"0/15\"", Player.Show());
		Assert.Equal(12 + 2, Moves());
		// The two blocks it marked give a move back each when popped.
		Player.Click("Node_0_0");
		Assert.Equal(14 - 1 + 2, Moves());
	}

	[Fact]
	public void BombingPopsTheAreaAroundItsTargetsButNotALockedNode()
	{
		PuzzleSceneInstance board = Play(2);
		BoardTests.Lay(board);
		At(board, 3, 4).Lock();
		PuzzleNodeInstance locked = At(board, 3, 4);
		new PuzzleSkillActRandomBombing(new Act { Range = 1 }).UseFromBlock(board.GetBlockFromCoord(new Vector2(3, 3)));
		Assert.Equal(80, GameMain.Instance.Level.GameScore);
		Assert.Same(locked, At(board, 3, 4));
		Assert.Null(At(board, 2, 2));
		Assert.NotNull(At(board, 1, 1));
	}

	[Fact]
	public void PetsThatPickANodeBombRocketPaintAndColourIt()
	{
		PuzzleSceneInstance board = PlayWith(2, 1, 4, 5, 2);
		BoardTests.Lay(board, (0, 0));
		TapPet(0, "Pet_Bunny");
		Assert.True(GameMain.Instance.IsPicking());
		// While it picks, the pan behind the nodes darkens.
		Assert.Equal((Color.gray, Color.white), (Look(GameMain.Instance.GetScene(0).gameObject), Look(GameObject.Find("Node_3_3"))));
		Player.Click("Node_3_3");
		Assert.Equal(Color.white, Look(GameMain.Instance.GetScene(0).gameObject));
		Assert.Equal(GameMain.GameState.Locking, GameMain.Instance.State);
		Player.Wait(1.5f);
		Assert.Matches("GameMain/ScoreNumber: Text \"[23]0\"", Player.Show());
		Assert.Equal(GameMain.GameState.Running, GameMain.Instance.State);

		BoardTests.Lay(board, (0, 0));
		TapPet(1, "Pet_Fox");
		Player.Click("Node_2_2");
		Player.Wait(1.5f);
		Assert.Contains("Node_2_2: Image ITEM_ROCKETING_", Player.Show());
		Assert.Equal(15, Moves());

		TapPet(2, "Pet_Panda");
		Player.Click("Node_2_2");
		Assert.True(GameMain.Instance.IsPicking());
		// Painting darkens the nodes it cannot take (the rocket) instead.
		Assert.Equal((Color.gray, Color.white), (Look(GameObject.Find("Node_2_2")), Look(GameObject.Find("Node_0_0"))));
		Player.Click("Node_0_0");
		Player.Click("UIPuzzlePallete.OnColorPicked", "Green");
		Assert.Equal(Color.white, Look(GameObject.Find("Node_2_2")));
		Player.Wait(2);
		Assert.Equal(Value.Green, At(board, 0, 0).Value);
		// The rocket, tapped, pops its column or row (7 nodes) for one move.
		int score = GameMain.Instance.Level.GameScore;
		Player.Click("Node_2_2");
		Assert.Equal((14, score + 70), (Moves(), GameMain.Instance.Level.GameScore));

		BoardTests.Lay(board);
		TapPet(3, "Pet_Kitten");
		Player.Click("Node_5_5");
		Player.Wait(1.5f);
		int red = 0;
		for (int x = 0; x < board.Width; x++)
			for (int y = 0; y < board.Height; y++)
				red += At(board, x, y).Value == Value.Red ? 1 : 0;
		Assert.Equal(25 + 3, red);
	}

	static string Colours(PuzzleSceneInstance board)
	{
		return string.Concat(Enumerable.Range(0, board.Width * board.Height).Select(i => (int)At(board, i % board.Width, i / board.Width).Value));
	}

	[Fact]
	public void TheHamsterShufflesTheBoard()
	{
		PuzzleSceneInstance board = PlayWith(2, 6);
		BoardTests.Lay(board, (0, 0), (1, 0));
		string before = Colours(board);
		TapPet(0, "Pet_Hamster");
		Player.Click("Node_3_3");
		Player.Wait(2);
		Assert.NotEqual(before, Colours(board));
		Assert.Equal(before.OrderBy(c => c), Colours(board).OrderBy(c => c));
	}
}
