using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Act = GameDataSkill.SkillActData;
using Value = PuzzleNodeInstance.NodeValue;

/// <summary>J9: the pets' skills act on the board.</summary>
public class SkillTests : GameTest
{
	/// <summary>A level with the player's pets on the board.</summary>
	internal static PuzzleSceneInstance PlayWith(int level, params int[] pets)
	{
		UserDataManager.Instance.AllySave.Allies.AddRange(pets);
		return Play(level);
	}

	static int sPets;

	/// <summary>A pet with full MP whose skill is these acts, tapped: it casts, or waits for a pick.</summary>
	static void TapPet(PuzzleSceneInstance board, params Act[] acts)
	{
		GameDataSkill data = new GameDataSkill { MP = 1, HitEff = "FX_Test", SFX = "sfx_test" };
		data.Acts.AddRange(acts);
		GameObject pet = new GameObject("TestPet" + ++sPets, typeof(Button), typeof(Text), typeof(Animator), typeof(CharacterAnimControll));
		new PuzzleSkill.SkillCaster(board.GameScene, new PuzzleSkill(data), pet).ForceMaxMP();
		Player.Click(pet.name);
	}

	static PuzzleNodeInstance At(PuzzleSceneInstance board, int x, int y)
	{
		return board.GetBlockFromCoord(new Vector2(x, y)).StayingNode;
	}

	[Fact]
	public void APetFilledByPlayBombsRandomBlocksOnceANodeIsPicked()
	{
		PuzzleSceneInstance board = PlayWith(2, 1);
		Assert.Contains("GameMain/puzzleHub/CharLocator/Pet_Bunny: Text \"0/10\", Button", Player.Show());
		Player.Click("Pet_Bunny");
		Assert.False(GameMain.Instance.IsPicking());

		BoardTests.Lay(board, (0, 0), (1, 0), (2, 0), (3, 0), (4, 0), (5, 0));
		Player.Click("Node_0_0");
		BoardTests.Lay(board, (0, 0), (1, 0), (2, 0), (3, 0));
		Player.Click("Node_0_0");
		Assert.Contains("Pet_Bunny: Text \"10/10\"", Player.Show());
		Player.Click("Pet_Bunny");
		Assert.True(GameMain.Instance.IsPicking());
		Player.Click("Node_3_3");
		Assert.Equal(GameMain.GameState.Locking, GameMain.Instance.State);
		Player.Wait(1.5f);
		string hub = Player.Show();
		Assert.Contains("Pet_Bunny: Text \"0/10\"", hub);
		Assert.Contains("GameMain/MoveNumber: Text \"13\"", hub);
		Assert.Matches("GameMain/ScoreNumber: Text \"1[23]0\"", hub);
		Assert.Equal(GameMain.GameState.Running, GameMain.Instance.State);
	}

	[Fact]
	public void BombingPopsTheAreaAroundItsTargetsButNotALockedNode()
	{
		PuzzleSceneInstance board = PlayWith(2);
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
	public void RocketingPaintingAndColoringRemakeNodes()
	{
		PuzzleSceneInstance board = PlayWith(2, 2);
		BoardTests.Lay(board, (0, 0));
		TapPet(board, new Act { Act = "Rocketing", Pick = true });
		Player.Click("Node_2_2");
		Player.Wait(1.5f);
		Assert.False(At(board, 2, 2).IsNormalNode());
		Assert.Equal(15, Moves());

		TapPet(board, new Act { Act = "Painting", Pick = true });
		Player.Click("Node_2_2");
		Assert.True(GameMain.Instance.IsPicking());
		Player.Click("Node_0_0");
		Player.Click("UIPuzzlePallete.OnColorPicked", "Green");
		Player.Wait(2);
		Assert.Equal(Value.Green, At(board, 0, 0).Value);

		BoardTests.Lay(board);
		GameMain.Instance.GetScene(0).GetAlly(0).ForceMaxMP();
		Player.Click("Pet_Kitten");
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
	public void ShufflingSwapsNodesAndMoveActsAndStatesChangeTheMoves()
	{
		PuzzleSceneInstance board = PlayWith(2, 3);
		BoardTests.Lay(board, (0, 0), (1, 0));
		string before = Colours(board);
		TapPet(board, new Act { Act = "Shuffling", Pick = true });
		Player.Click("Node_3_3");
		Player.Wait(2);
		Assert.NotEqual(before, Colours(board));
		Assert.Equal(before.OrderBy(c => c), Colours(board).OrderBy(c => c));

		GameMain.Instance.GetScene(0).GetAlly(0).ForceMaxMP();
		Player.Click("Pet_Puppy");
		Player.Wait(1.5f);
		Assert.Equal(15 + 2, Moves());
		new PuzzleSkillActRandomBombing(new Act { Range = 7 }).UseFromBlock(board.GetBlockFromCoord(new Vector2(3, 3)));
		Assert.Equal(17 + 2, Moves());

		Player.Wait(0);
		BoardTests.Lay(board, (0, 0), (1, 0));
		TapPet(board, new Act { Act = "Poisoning", Damage = { 1 }, Count = { 1 }, CountProb = { 1 }, TargetId = 1, Range = 7 });
		Player.Wait(1.5f);
		Player.Click("Node_0_0");
		Assert.Equal(19 - 1 - 2, Moves());

		TapPet(board, new Act { Act = "StepRuin", Damage = { 3 }, Count = { 49 }, CountProb = { 1 }, TargetId = 1 });
		Player.Wait(1.5f);
		Assert.Equal(16 - 1, Moves());
		TapPet(board, new Act { Act = "StepRuin", Damage = { 3 }, Count = { 48 }, CountProb = { 1 }, TargetId = 1 });
		Player.Wait(1.5f);
		Assert.Equal(15 - 3, Moves());
	}
}
