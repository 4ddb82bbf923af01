/*
 * Adds a Recover state, built from 0 and the first Damage value, to the node staying on the
 * trigger block.
 */
using UnityEngine;

public class PuzzleSkillActRecover : PuzzleSkillAct
{
	public PuzzleSkillActRecover(GameDataSkill.SkillActData data): base(data)
	{
	}

	public override void UseFromBlock(PuzzleBlockInstance trigger)
	{
		base.UseFromBlock(trigger);
		PuzzleNodeInstance.StateKey statekey = new	PuzzleNodeInstance.StateKey(PuzzleNodeInstance.NodeState.Recover, 0, mData.Damage[0]);
		trigger.StayingNode.AddNodeState(statekey);
	}
	
	
}
