using System;

/// <summary>
/// A set of nodes popped together.
/// </summary>
public class PuzzlePopGroup
{
	public virtual void Pop(bool b)
	{
		throw new NotImplementedException();
	}
}
