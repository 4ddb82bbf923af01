/*
 * Calls AddMoveStep with the negated first Damage value; a Damage of 3 passes -3.
 */
using UnityEngine;

public class PuzzleSkillActRecovering : PuzzleSkillAct
{
	public PuzzleSkillActRecovering(GameDataSkill.SkillActData data): base(data)
	{
	}

	public override void UseFromBlock(PuzzleBlockInstance trigger)
	{
		base.UseFromBlock(trigger);
		int DamageValue = mData.Damage[0];
		GameMain.Instance.AddMoveStep(-DamageValue);
	}
	
	
}
