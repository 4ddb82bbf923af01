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

	/// <summary>
	/// A tapped group pops only with at least this many nodes; a lone node takes a hammer.
	/// </summary>
	public const int MinPopCount = 2;

	private readonly PuzzleBlockInstance[,] mBlocks;

	private readonly List<PuzzleNodeInstance.NodeValue> mColors;

	/// <summary>
	/// The board of the level, shown by gameScene with an object for each block, filled with nodes
	/// of the level's colours.
	/// </summary>
	public PuzzleSceneInstance(LevelData data, PuzzleScene gameScene)
	{
		GamePuzzleInfo = new PuzzleInfo();
		GameScene = gameScene;
		gameScene.SceneInstance = this;
		Width = data.Width;
		Height = data.Height;
		mColors = data.Colors;
		mBlocks = new PuzzleBlockInstance[Width, Height];
		for (int x = 0; x < Width; x++)
		{
			for (int y = 0; y < Height; y++)
			{
				mBlocks[x, y] = new PuzzleBlockInstance();
				mBlocks[x, y].Coord = new PuzzleBlockInstance.BlockCoord(x, y);
				mBlocks[x, y].PuzzleCoreScene = this;
				mBlocks[x, y].SceneBlock = new GameObject("Block_" + x + "_" + y);
				mBlocks[x, y].SceneBlock.transform.SetParent(gameScene.transform, false);
			}
		}
		Settle();
	}

	public PuzzleInfo GamePuzzleInfo { get; set; }

	public PuzzleScene GameScene { get; set; }

	/// <summary>
	/// Columns of the board.
	/// </summary>
	public int Width { get; private set; }

	/// <summary>
	/// Rows of the board, counted from the bottom (y = 0), where the nodes fall to.
	/// </summary>
	public int Height { get; set; }

	/// <summary>
	/// The block at a column (x) and row (y); with b the row is counted from the top.
	/// </summary>
	public PuzzleBlockInstance GetBlockFromCoord(Vector2 coord, bool b = false)
	{
		int y = (int)coord.y;
		return mBlocks[(int)coord.x, b ? Height - 1 - y : y];
	}

	/// <summary>
	/// The block and every block joined to it through neighbours (left, right, up, down) holding
	/// unlocked normal nodes of its node's colour; empty when its own node is not such a node.
	/// </summary>
	public List<PuzzleBlockInstance> GetSameColorGroup(PuzzleBlockInstance start)
	{
		List<PuzzleBlockInstance> group = new List<PuzzleBlockInstance>();
		PuzzleNodeInstance.NodeValue value = start.StayingNode.Value;
		if (Joins(start, value))
		{
			group.Add(start);
		}
		for (int i = 0; i < group.Count; i++)
		{
			PuzzleBlockInstance.BlockCoord c = group[i].Coord;
			int[] dx = { 1, -1, 0, 0 };
			int[] dy = { 0, 0, 1, -1 };
			for (int d = 0; d < 4; d++)
			{
				int x = c.x + dx[d];
				int y = c.y + dy[d];
				if (x >= 0 && x < Width && y >= 0 && y < Height && Joins(mBlocks[x, y], value) && !group.Contains(mBlocks[x, y]))
				{
					group.Add(mBlocks[x, y]);
				}
			}
		}
		return group;
	}

	/// <summary>
	/// The blocks of the rocket's column (ITEM_ROCKETING_U) or row (ITEM_ROCKETING_H) holding nodes
	/// that can be popped, the rocket's own among them.
	/// </summary>
	public List<PuzzleBlockInstance> GetRocketLine(PuzzleBlockInstance rocket)
	{
		bool column = rocket.StayingNode.Item == PuzzleNodeInstance.ItemType.ITEM_ROCKETING_U;
		List<PuzzleBlockInstance> line = new List<PuzzleBlockInstance>();
		foreach (PuzzleBlockInstance block in mBlocks)
		{
			if ((column ? block.Coord.x == rocket.Coord.x : block.Coord.y == rocket.Coord.y) && block.StayingNode != null && block.StayingNode.CanBePopped())
			{
				line.Add(block);
			}
		}
		return line;
	}

	private static bool Joins(PuzzleBlockInstance block, PuzzleNodeInstance.NodeValue value)
	{
		PuzzleNodeInstance node = block.StayingNode;
		return node != null && node.IsNormalNode() && !node.IsLocked && node.Value == value;
	}

	/// <summary>
	/// Lets the nodes fall into the empty blocks below them, then fills the blocks left empty at
	/// the top with new nodes of the level's colours. Waits while a node of the board is locked.
	/// </summary>
	public void Settle()
	{
		foreach (PuzzleBlockInstance block in mBlocks)
		{
			if (block.StayingNode != null && block.StayingNode.IsLocked)
			{
				return;
			}
		}
		for (int x = 0; x < Width; x++)
		{
			int free = 0;
			for (int y = 0; y < Height; y++)
			{
				PuzzleNodeInstance node = mBlocks[x, y].StayingNode;
				if (node != null)
				{
					if (y != free)
					{
						node.MoveTo(mBlocks[x, free]);
					}
					free++;
				}
			}
			for (; free < Height; free++)
			{
				PuzzleNodeInstance.NodeKey key = new PuzzleNodeInstance.NodeKey();
				key.Prop.Value = mColors[UnityEngine.Random.Range(0, mColors.Count)];
				mBlocks[x, free].ExecuteKey(key);
			}
		}
	}

	/// <summary>
	/// Up to count blocks holding unlocked normal nodes, drawn at random for a skill act; fewer
	/// when the board has fewer.
	/// </summary>
	public List<PuzzleBlockInstance> GetRandomNormalBlocks(int count, GameDataSkill.SkillActData data)
	{
		return GetRandomNormalBlocks(count, data, RandomPickPriority.NonAutoFirst, new List<PuzzleNodeInstance.NodeValue>());
	}

	/// <summary>
	/// As the other overload, taking first the blocks the priority names (NonAutoFirst: nodes that
	/// are not combo nodes); values lists colours the act turns nodes into, so nodes of those
	/// colours are left.
	/// </summary>
	public List<PuzzleBlockInstance> GetRandomNormalBlocks(int count, GameDataSkill.SkillActData data, RandomPickPriority priority, List<PuzzleNodeInstance.NodeValue> values)
	{
		List<PuzzleBlockInstance> candidates = new List<PuzzleBlockInstance>();
		foreach (PuzzleBlockInstance block in mBlocks)
		{
			PuzzleNodeInstance node = block.StayingNode;
			if (node != null && node.IsNormalNode() && !node.IsLocked && !values.Contains(node.Value))
			{
				candidates.Insert(UnityEngine.Random.Range(0, candidates.Count + 1), block);
			}
		}
		candidates.Sort((a, b) => a.StayingNode.IsComboNode().CompareTo(b.StayingNode.IsComboNode()));
		return candidates.GetRange(0, Math.Min(count, candidates.Count));
	}

	/// <summary>
	/// The blocks holding normal nodes of the target entry's colours; an entry with a negative
	/// value (no colour) takes normal nodes of any colour.
	/// </summary>
	public List<PuzzleBlockInstance> GetTargetBlocks(int targetId)
	{
		List<int> colors = GameSkillManager.Instance.LoadTarget(targetId).Values;
		List<PuzzleBlockInstance> blocks = new List<PuzzleBlockInstance>();
		foreach (PuzzleBlockInstance block in mBlocks)
		{
			PuzzleNodeInstance node = block.StayingNode;
			if (node != null && node.IsNormalNode() && (colors.Contains((int)node.Value) || colors.Exists(c => c < 0)))
			{
				blocks.Add(block);
			}
		}
		return blocks;
	}
}
