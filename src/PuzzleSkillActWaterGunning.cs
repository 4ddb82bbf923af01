/*
 * A skill act whose UseFromBlock does nothing, so triggering it changes no block.
 */
using UnityEngine;
using PelviRio;

public class PuzzleSkillActWaterGunning : PuzzleSkillAct
{
	public PuzzleSkillActWaterGunning(GameDataSkill.SkillActData data): base(data)
	{
	}

	public override void UseFromBlock(PuzzleBlockInstance trigger)
	{
		
	}
	
	
}
