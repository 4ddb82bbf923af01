using System;
using UnityEngine;

/// <summary>
/// A cell of the puzzle board, at Coord, holding the node that stays on it.
/// </summary>
public class PuzzleBlockInstance
{
	/// <summary>
	/// A cell's column (x) and row (y).
	/// </summary>
	public struct BlockCoord
	{
		public int x;
		public int y;

		public BlockCoord(int x, int y)
		{
			this.x = x;
			this.y = y;
		}
	}

	public BlockCoord Coord { get; set; }

	public PuzzleNodeInstance StayingNode { get; set; }

	/// <summary>
	/// What shows the block on the board.
	/// </summary>
	public GameObject SceneBlock { get; set; }

	/// <summary>
	/// The board this block belongs to.
	/// </summary>
	public PuzzleSceneInstance PuzzleCoreScene { get; set; }

	/// <summary>
	/// The board this block belongs to (the same as PuzzleCoreScene).
	/// </summary>
	public PuzzleSceneInstance SceneInstance
	{
		get
		{
			return PuzzleCoreScene;
		}
	}

	/// <summary>
	/// Makes the node the key describes on this block.
	/// </summary>
	public void ExecuteKey(PuzzleNodeInstance.NodeKey key)
	{
		throw new NotImplementedException();
	}

	/// <summary>
	/// Swaps this block's node with the other block's node.
	/// </summary>
	public void SwitchNodeToBlock(PuzzleBlockInstance other)
	{
		throw new NotImplementedException();
	}
}
