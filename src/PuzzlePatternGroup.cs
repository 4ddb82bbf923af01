using System;
using System.Collections.Generic;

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
	{
		throw new NotImplementedException();
	}

	/// <summary>
	/// value is the colour for Pattern.NodeColor.
	/// </summary>
	public PuzzlePatternGroup(PuzzleBlockInstance trigger, Pattern pattern, int offset, int range, PuzzleNodeInstance.NodeValue value)
	{
		throw new NotImplementedException();
	}
}
