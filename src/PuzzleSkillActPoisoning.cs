/*
 * Adds a Poison state, built from 0 and the first Damage value, to the staying node of every block
 * that GetTargetsInRange returns for the trigger and this skill's data.
 */
using UnityEngine;

public class PuzzleSkillActPoisoning : PuzzleSkillAct
{
	public PuzzleSkillActPoisoning(GameDataSkill.SkillActData data): base(data)
	{
	}

	public override void UseFromBlock(PuzzleBlockInstance trigger)
	{
		base.UseFromBlock(trigger);
		PuzzlePatternGroup patternGroup = GameSkillManager.Instance.GetTargetsInRange(trigger, mData);
		PuzzleNodeInstance.StateKey statekey = new PuzzleNodeInstance.StateKey(PuzzleNodeInstance.NodeState.Poison,0,mData.Damage[0]);
		foreach (PuzzleBlockInstance block in patternGroup.BlockList)
		{
			block.StayingNode.AddNodeState(statekey);
		}
	}
	
	
}
