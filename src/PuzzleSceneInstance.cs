using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The logic of one puzzle board: its blocks by coordinate and the counts of the current round.
/// GameScene is what shows it.
/// </summary>
public class PuzzleSceneInstance
{
	/// <summary>
	/// Which blocks a random pick takes first.
	/// </summary>
	public enum RandomPickPriority
	{
		NonAutoFirst,
	}

	/// <summary>
	/// Counts of the current round, e.g. how many nodes the last move popped.
	/// </summary>
	public class PuzzleInfo
	{
		public int PopCount { get; set; }
	}

	public PuzzleInfo GamePuzzleInfo { get; set; }

	public PuzzleScene GameScene { get; set; }

	/// <summary>
	/// Rows of the board.
	/// </summary>
	public int Height { get; set; }

	/// <summary>
	/// The block at a column (x) and row (y).
	/// </summary>
	public PuzzleBlockInstance GetBlockFromCoord(Vector2 coord, bool b = false)
	{
		throw new NotImplementedException();
	}

	/// <summary>
	/// Up to count blocks holding normal nodes, drawn at random for a skill act; fewer when the
	/// board has fewer.
	/// </summary>
	public List<PuzzleBlockInstance> GetRandomNormalBlocks(int count, GameDataSkill.SkillActData data)
	{
		throw new NotImplementedException();
	}

	/// <summary>
	/// As the other overload, taking first the blocks the priority names; values lists colours
	/// the act turns nodes into.
	/// </summary>
	public List<PuzzleBlockInstance> GetRandomNormalBlocks(int count, GameDataSkill.SkillActData data, RandomPickPriority priority, List<PuzzleNodeInstance.NodeValue> values)
	{
		throw new NotImplementedException();
	}
}
