using System;
using System.Collections.Generic;

/// <summary>
/// The nodes a skill pops: the blocks it targets, set off by the trigger node.
/// </summary>
public class PuzzlePopGroupSkill : PuzzlePopGroup
{
	public PuzzlePopGroupSkill(PuzzleNodeInstance trigger, List<PuzzleBlockInstance> blocks)
	{
		mType = PuzzlePoppingMethod.ElimitateType.Skill;
		mNodes.Add(trigger);
		foreach (PuzzleBlockInstance block in blocks)
		{
			if (block.StayingNode != null && block.StayingNode != trigger)
			{
				mNodes.Add(block.StayingNode);
			}
		}
	}
}
