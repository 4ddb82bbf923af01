/*
 * Drives the first level's board through the console and checks what each tap does. Lay repaints
 * every block in a checkerboard of red and yellow and then turns the given blocks blue, so only
 * those can form a group. Paint does this one block at a time by running a forced key on the
 * block. The single test taps a lone blue block, then a blue pair in the first column, then a
 * block while picking is on, and checks the nodes, moves, score, target and round counters after
 * each tap.
 */
using UnityEngine;
using Xunit;
using Value = PuzzleNodeInstance.NodeValue;

/// <summary>The puzzle scene, its hub and the board: taps pop groups, spend moves, score, count toward targets, end the level.</summary>
public class BoardTests : GameTest
{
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

	[Fact]
	public void ALoneNodeStaysAGroupPopsTheNodesAboveFallAndPickingTakesTheTap()
	{
		PuzzleSceneInstance board = Play(1);
		Lay(board, (0, 0), (0, 1), (3, 3));
		PuzzleNodeInstance lone = board.GetBlockFromCoord(new Vector2(3, 3)).StayingNode;
		Player.Click("Node_3_3");
		Assert.Same(lone, board.GetBlockFromCoord(new Vector2(3, 3)).StayingNode);
		// A lone block pops nothing, so the move count stays at its starting 10.
		Assert.Equal(10, GameMain.Instance.Level.GetLimitCounter(GameMain.LimitType.Move));

		PuzzleNodeInstance above = board.GetBlockFromCoord(new Vector2(0, 2)).StayingNode;
		Player.Click("Node_0_0");
		// The pair at (0,0) and (0,1) pops, so the node from (0,2) falls two rows and is renamed
		// after its new place.
		Assert.Same(above, board.GetBlockFromCoord(new Vector2(0, 0)).StayingNode);
		Assert.Equal("Node_0_0", above.SceneNode.name);
		for (int y = 0; y < board.Height; y++)
			Assert.NotNull(board.GetBlockFromCoord(new Vector2(0, y)).StayingNode);
		// One move is spent on the pair, and the round counter becomes 1.
		Assert.Equal(new[] { 9, 20, 8, 1 }, new[] { GameMain.Instance.Level.GetLimitCounter(GameMain.LimitType.Move),
			GameMain.Instance.Level.GameScore, GameMain.Instance.Level.GetTargetLeft(0), GameMain.Instance.Level.PlayerRoundCounter });

		PuzzleNodeInstance picked = null;
		Lay(board, (0, 0), (1, 0));
		// Lay runs again so that (0,0) and (1,0) form a blue pair, and the callback records
		// whichever node is tapped.
		GameMain.Instance.StartPicking(node => { picked = node; return true; });
		Player.Click("Node_1_0");
		Assert.Same(board.GetBlockFromCoord(new Vector2(1, 0)).StayingNode, picked);
		// The score is unchanged from 20, so the picked tap popped nothing.
		Assert.Equal(20, GameMain.Instance.Level.GameScore);
	}
}
