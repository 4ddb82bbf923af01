/*
 * When any node is picked, the pet cast starts toward it. When the cast ends, a random number of
 * random normal blocks are popped. CastingSkill draws the count from Count, weighted by CountProb.
 * It locks each chosen node, plays the hit effect below it, and after 0.2 s calls UseFromBlock.
 * UseFromBlock unlocks that node and pops the blocks in its range as a skill pop group.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PelviRio;

public class PuzzleSkillActRandomBombing : PuzzleSkillAct
{
	public PuzzleSkillActRandomBombing(GameDataSkill.SkillActData data): base(data)
	{
	}

	public override void UseFromBlock(PuzzleBlockInstance trigger)
	{
		base.UseFromBlock(trigger);
		PuzzleNodeInstance node = trigger.StayingNode;
		node.UnLock();
		node.SceneNode.FSM.DoIdle();
		PuzzlePatternGroup patternGroup = GameSkillManager.Instance.GetTargetsInRange(trigger, mData);
		PuzzlePopGroup PopGroup = new PuzzlePopGroupSkill(node, patternGroup.BlockList);
		PopGroup.Pop(true);

	}

	public override bool OnPickNode(PuzzleNodeInstance node)
	{
		base.OnPickNode(node);
		mPickNode = node;
		{
			Vector2 step = node.StayingBlock.PuzzleCoreScene.GameScene.GetPivotedBlockCoord(node.StayingBlock);
			// Maps the pivoted block coordinate to the cast direction: 1 gives -1, 5 gives 0 and 9
			// gives 1.
			step.x = (step.x - 1) / 4.0f - 1.0f;
			step.y = (step.y - 1) / 4.0f - 1.0f;
			GameMain.Instance.OnPetSkillCasting(step.x, step.y);
		}
		GameMain.Instance.EndPicking(this);

		return true;
	}


	public override void CastingSkill(CharacterAnimControll.CastSkillDoneEvent e)
	{
		int count = GameUtility.RandomFromList<int>(mData.Count, mData.CountProb);
		List<PuzzleBlockInstance> randomFrontPopGroup = mPickNode.StayingBlock.PuzzleCoreScene.GetRandomNormalBlocks(count, mData);
		for (int i = 0; i < randomFrontPopGroup.Count; i++)
		{
			PuzzleBlockInstance Front = randomFrontPopGroup[i];
			Front.StayingNode.Lock();
			Vector3 HitEffPosition = Front.StayingNode.SceneNode.transform.parent.TransformPoint(Front.StayingNode.SceneNode.transform.localPosition - new Vector3(0, 0.8f * GameMain.Instance.GetBlockSize(0).y, -100));
			GameUtility.PlayPooledAuto(e.HitEffName, GameMain.Instance.GetPopEffLayer("default"), HitEffPosition, Vector3.one, Quaternion.identity, null);
			UnityTimer.Start(GameMain.Instance, 0.2f, () => { UseFromBlock(Front); });
		}

		UnityTimer.Start(GameMain.Instance, 0.2f, () => { GameSoundManager.Instance.Play(e.SFX); });
	}
}
