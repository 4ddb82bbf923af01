/*
 * A skill act whose UseFromBlock does nothing, so triggering it changes no block.
 */
using UnityEngine;

public class PuzzleSkillActPoison : PuzzleSkillAct
{
	public PuzzleSkillActPoison(GameDataSkill.SkillActData data): base(data)
	{
	}

	public override void UseFromBlock(PuzzleBlockInstance trigger)
	{
		
	}
	
	
}
