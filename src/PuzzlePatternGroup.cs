using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The blocks a pattern selects around a trigger block, e.g. every block of one colour or the
/// whole board.
/// </summary>
public class PuzzlePatternGroup
{
	public enum Pattern
	{
		NodeColor,
		All,
		/// <summary>
		/// The blocks from offset to range blocks away from the trigger (across or diagonally).
		/// </summary>
		Area,
	}

	/// <summary>
	/// An offset of one block from the trigger.
	/// </summary>
	public const int Offset1 = 1;

	/// <summary>
	/// An area reaching one block around its centre.
	/// </summary>
	public const int RangeArea1 = 1;

	public List<PuzzleBlockInstance> BlockList = new List<PuzzleBlockInstance>();

	public PuzzlePatternGroup(PuzzleBlockInstance trigger, Pattern pattern)
		: this(trigger, pattern, 0, 0, PuzzleNodeInstance.NodeValue.None)
	{
	}

	/// <summary>
	/// value is the colour for Pattern.NodeColor. Without a trigger the pattern is taken on the
	/// first board.
	/// </summary>
	public PuzzlePatternGroup(PuzzleBlockInstance trigger, Pattern pattern, int offset, int range, PuzzleNodeInstance.NodeValue value)
	{
		PuzzleSceneInstance scene = trigger != null ? trigger.PuzzleCoreScene : GameMain.Instance.GetScene(0).SceneInstance;
		for (int x = 0; x < scene.Width; x++)
		{
			for (int y = 0; y < scene.Height; y++)
			{
				PuzzleBlockInstance block = scene.GetBlockFromCoord(new Vector2(x, y));
				PuzzleNodeInstance node = block.StayingNode;
				bool taken;
				if (pattern == Pattern.NodeColor)
				{
					taken = node != null && node.IsNormalNode() && node.Value == value;
				}
				else if (pattern == Pattern.Area)
				{
					int distance = Math.Max(Math.Abs(x - trigger.Coord.x), Math.Abs(y - trigger.Coord.y));
					taken = distance >= offset && distance <= range;
				}
				else
				{
					taken = true;
				}
				if (taken)
				{
					BlockList.Add(block);
				}
			}
		}
	}
}
