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
		throw new NotImplementedException();
	}

	/// <summary>
	/// Locks or unlocks every node of the board.
	/// </summary>
	public void SetLockAll(bool b)
	{
		throw new NotImplementedException();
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
