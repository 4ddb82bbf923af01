/*
 * Repaints a random set of normal blocks to the colour in the skill's target data. Picking any
 * node starts the pet cast toward it and ends picking. CastingSkill draws a weighted count, asks
 * the scene for that many normal blocks, locks each one and plays the hit effect above it. After
 * 0.2 s it calls UseFromBlock on each block, which unlocks the node and forces it to regenerate as
 * Values[0], keeping its combo flag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PelviRio;

public class PuzzleSkillActRandomColoring : PuzzleSkillAct
{
	public PuzzleSkillActRandomColoring(GameDataSkill.SkillActData data): base(data)
	{
	}

	public override void UseFromBlock(PuzzleBlockInstance trigger)
	{
		base.UseFromBlock(trigger);
		PuzzleNodeInstance node = trigger.StayingNode;
		node.UnLock();
		node.SceneNode.FSM.DoIdle();
		PuzzleNodeInstance.NodeKey key = new PuzzleNodeInstance.NodeKey();
		key.Prop.Value = (PuzzleNodeInstance.NodeValue)(GameSkillManager.Instance.LoadTarget(mData.TargetId).Values[0]);
		key.Force = true;
		key.Prop.Combo = node.IsComboNode();
		key.GeneratingEff = "FX_LastBouns_Target";
		trigger.ExecuteKey(key);

	}

	public override bool OnPickNode(PuzzleNodeInstance node)
	{
		base.OnPickNode(node);
		mPickNode = node;
		{
			Vector2 step = node.StayingBlock.PuzzleCoreScene.GameScene.GetPivotedBlockCoord(node.StayingBlock);
			// Same mapping as the other picking acts: coordinate 1 becomes -1, 5 becomes 0 and 9
			// becomes 1.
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
		List<int> TargetValues = GameSkillManager.Instance.LoadTarget(mData.TargetId).Values;
		List<PuzzleNodeInstance.NodeValue> TargetColors = new  List<PuzzleNodeInstance.NodeValue>();
		// A negative first target value adds no colour to TargetColors, so that list is left empty.
		if (TargetValues[0] >= 0) TargetColors.Add((PuzzleNodeInstance.NodeValue)TargetValues[0]);

		// TargetColors is passed with the NonAutoFirst priority; the colour in it is the one UseFromBlock
		// repaints to.
		List<PuzzleBlockInstance> randomFrontPopGroup = mPickNode.StayingBlock.PuzzleCoreScene.GetRandomNormalBlocks(count, mData, PuzzleSceneInstance.RandomPickPriority.NonAutoFirst, TargetColors);
		for (int i = 0; i < randomFrontPopGroup.Count; i++)
		{
			PuzzleBlockInstance Front = randomFrontPopGroup[i];
			Front.StayingNode.Lock();
			Vector3 HitEffPosition = Front.StayingNode.SceneNode.transform.parent.TransformPoint(Front.StayingNode.SceneNode.transform.localPosition + new Vector3(0, 0.5f * GameMain.Instance.GetBlockSize(0).y, -100));
			GameUtility.PlayPooledAuto(e.HitEffName, GameMain.Instance.GetPopEffLayer("default"), HitEffPosition, Vector3.one, Quaternion.identity, null);
			// Front is declared inside the loop body, so each delayed call uses its own block
			// rather than the last one.
			UnityTimer.Start(GameMain.Instance, 0.2f, () => { UseFromBlock(Front); });
		}
		
		UnityTimer.Start(GameMain.Instance, 0.2f, () => { GameSoundManager.Instance.Play(e.SFX); });
	}
}
