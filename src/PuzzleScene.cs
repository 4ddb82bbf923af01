using System;
using UnityEngine;

/// <summary>
/// What shows a puzzle board in the puzzle scene, with its allies (pets).
/// </summary>
public class PuzzleScene : MonoBehaviour
{
	public enum PuzzleDir
	{
		Right,
		Down,
	}

	/// <summary>
	/// Pops the nodes of a line one after another, from the given block towards dir, stepDelay
	/// seconds apart.
	/// </summary>
	public void PopALineFrom(PuzzleBlockInstance from, PuzzleDir dir, float stepDelay)
	{
		PuzzleSceneInstance scene = from.PuzzleCoreScene;
		int count = dir == PuzzleDir.Right ? scene.Width - from.Coord.x : from.Coord.y + 1;
		for (int i = 0; i < count; i++)
		{
			PuzzleBlockInstance block = scene.GetBlockFromCoord(dir == PuzzleDir.Right ? new Vector2(from.Coord.x + i, from.Coord.y) : new Vector2(from.Coord.x, from.Coord.y - i));
			UnityTimer.Start(this, i * stepDelay, () => block.StayingNode.PopSelf(false, PuzzlePoppingMethod.ElimitateType.PuzzleItem));
		}
	}

	/// <summary>
	/// Locks or unlocks every node of the board, each shown by a child of this.
	/// </summary>
	public void SetLockAll(bool b)
	{
		foreach (PuzzleNode node in GetComponentsInChildren<PuzzleNode>())
		{
			if (b)
			{
				node.Node.Lock();
			}
			else
			{
				node.Node.UnLock();
			}
		}
	}

	public PuzzleSkill.SkillCaster GetAlly(int index)
	{
		throw new NotImplementedException();
	}

	/// <summary>
	/// The block's coordinate measured from the board's pivot.
	/// </summary>
	public Vector2 GetPivotedBlockCoord(PuzzleBlockInstance block)
	{
		throw new NotImplementedException();
	}
}
