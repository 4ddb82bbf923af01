/*
 * A skill act whose UseFromBlock does nothing, so triggering it changes no block.
 */
using UnityEngine;
using PelviRio;

public class PuzzleSkillActTransform : PuzzleSkillAct
{
	public PuzzleSkillActTransform(GameDataSkill.SkillActData data): base(data)
	{
	}

	public override void UseFromBlock(PuzzleBlockInstance trigger)
	{
		
	}
	
	
}
