using UnityEngine;
using Xunit;
using Value = PuzzleNodeInstance.NodeValue;

/// <summary>J7 (the puzzle scene and its hub) and the board: taps pop groups, spend moves, score, count toward targets, end the level.</summary>
public class BoardTests : GameTest
{
	internal static PuzzleSceneInstance Play(int level)
	{
		UserStatusManager.Instance.SetLastVisitedLevel(level);
		Player.LoadScene("GameMain");
		Player.Wait(0.1f);
		return GameObject.Find("Node_0_0").GetComponent<PuzzleNode>().Node.StayingBlock.PuzzleCoreScene;
	}

	/// <summary>Paints the board red and yellow with no two neighbours alike, then the given blocks blue.</summary>
	internal static void Lay(PuzzleSceneInstance board, params (int x, int y)[] blue)
	{
		for (int x = 0; x < board.Width; x++)
			for (int y = 0; y < board.Height; y++)
				Paint(board, x, y, (x + y) % 2 == 0 ? Value.Red : Value.Yellow);
		foreach ((int x, int y) in blue)
			Paint(board, x, y, Value.Blue);
		Player.Wait(0);
	}

	internal static void Paint(PuzzleSceneInstance board, int x, int y, Value value)
	{
		PuzzleNodeInstance.NodeKey key = new PuzzleNodeInstance.NodeKey { Force = true };
		key.Prop.Value = value;
		board.GetBlockFromCoord(new Vector2(x, y)).ExecuteKey(key);
	}

	static (int x, int y)[] Row(int length)
	{
		(int, int)[] row = new (int, int)[length];
		for (int x = 0; x < length; x++) row[x] = (x, 0);
		return row;
	}

	[Fact]
	public void LevelOneHubShowsTheLevelAndFollowsATap()
	{
		PuzzleSceneInstance board = Play(1);
		string hub = Player.Show();
		Assert.Contains("GameMain/puzzleHub/LevelNumber: Text \"1\"", hub);
		Assert.Contains("GameMain/MoveNumber: Text \"10\"", hub);
		Assert.Contains("GameMain/ScoreNumber: Text \"0\"", hub);
		Assert.Contains("GameMain/puzzleHub/puzzleCounter/Target0: Image PuzzleNodeNormalBlue, Text \"10\"", hub);
		Assert.Contains("GameMain/Board/Node_5_5: Image PuzzleNodeNormal", hub);

		Lay(board, (0, 0), (1, 0), (2, 0));
		Assert.StartsWith("clicked", Player.Click("Node_1_0"));
		hub = Player.Show();
		Assert.Contains("GameMain/MoveNumber: Text \"9\"", hub);
		Assert.Contains("GameMain/ScoreNumber: Text \"30\"", hub);
		Assert.Contains("Target0: Image PuzzleNodeNormalBlue, Text \"7\"", hub);
	}

	[Fact]
	public void ALoneNodeStaysAGroupPopsTheNodesAboveFallAndPickingTakesTheTap()
	{
		PuzzleSceneInstance board = Play(1);
		Lay(board, (0, 0), (0, 1), (3, 3));
		PuzzleNodeInstance lone = board.GetBlockFromCoord(new Vector2(3, 3)).StayingNode;
		Player.Click("Node_3_3");
		Assert.Same(lone, board.GetBlockFromCoord(new Vector2(3, 3)).StayingNode);
		Assert.Equal(10, GameMain.Instance.Level.GetLimitCounter(GameMain.LimitType.Move));

		PuzzleNodeInstance above = board.GetBlockFromCoord(new Vector2(0, 2)).StayingNode;
		Player.Click("Node_0_0");
		Assert.Same(above, board.GetBlockFromCoord(new Vector2(0, 0)).StayingNode);
		Assert.Equal("Node_0_0", above.SceneNode.name);
		for (int y = 0; y < board.Height; y++)
			Assert.NotNull(board.GetBlockFromCoord(new Vector2(0, y)).StayingNode);
		Assert.Equal(new[] { 9, 20, 8, 1 }, new[] { GameMain.Instance.Level.GetLimitCounter(GameMain.LimitType.Move),
			GameMain.Instance.Level.GameScore, GameMain.Instance.Level.GetTargetLeft(0), GameMain.Instance.Level.PlayerRoundCounter });

		PuzzleNodeInstance picked = null;
		Lay(board, (0, 0), (1, 0));
		GameMain.Instance.StartPicking(node => { picked = node; return true; });
		Player.Click("Node_1_0");
		Assert.Same(board.GetBlockFromCoord(new Vector2(1, 0)).StayingNode, picked);
		Assert.Equal(20, GameMain.Instance.Level.GameScore);
	}

	[Fact]
	public void MeetingTheTargetsWinsWithTheStarsOfTheScore()
	{
		PuzzleSceneInstance board = Play(1);
		Lay(board, Row(6));
		Player.Click("Node_0_0");
		Assert.Equal(GameMain.GameState.Running, GameMain.Instance.State);
		Lay(board, Row(6));
		Player.Click("Node_0_0");
		Assert.Equal(GameMain.GameState.GameOver, GameMain.Instance.State);
		string hub = Player.Show();
		Assert.Contains("Target0: Image PuzzleNodeNormalBlue, Text \"0\"", hub);
		Assert.Contains("GameMain/ScoreNumber: Text \"120\"", hub);
		Assert.Contains("GameMain/StarNumber: Text \"2\"", hub);

		Lay(board, (0, 0), (1, 0));
		Player.Click("Node_0_0");
		Assert.Equal(120, GameMain.Instance.Level.GameScore);
	}

	[Fact]
	public void RunningOutOfMovesStopsTheBoard()
	{
		PuzzleSceneInstance board = Play(1);
		GameMain.Instance.AddMoveStep(9);
		Lay(board, (0, 0), (1, 0));
		Player.Click("Node_0_0");
		Assert.Contains("GameMain/MoveNumber: Text \"0\"", Player.Show());
		Assert.Equal(GameMain.GameState.Locking, GameMain.Instance.State);

		Lay(board, (0, 0), (1, 0));
		Player.Click("Node_0_0");
		Assert.Equal(20, GameMain.Instance.Level.GameScore);
	}
}
