using System;
using System.Collections.Generic;

/// <summary>
/// A set of nodes popped together.
/// </summary>
public class PuzzlePopGroup
{
	protected List<PuzzleNodeInstance> mNodes = new List<PuzzleNodeInstance>();

	/// <summary>
	/// How the group's nodes are popped.
	/// </summary>
	protected PuzzlePoppingMethod.ElimitateType mType;

	/// <summary>
	/// Pops the group's nodes that are still on the board and can be popped (a locked node is
	/// left); b is handed to PuzzleNodeInstance.PopSelf.
	/// </summary>
	public virtual void Pop(bool b)
	{
		foreach (PuzzleNodeInstance node in mNodes)
		{
			if (node.StayingBlock != null && node.CanBePopped())
			{
				node.PopSelf(b, mType);
			}
		}
	}
}
