/*
 * After any picked node starts the pet cast, waits 0.7 s and then shuffles the board. UseFromBlock
 * shakes the pan, releases the picked node, and swaps nodes between random pairs drawn from all
 * blocks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PuzzleSkillActShuffling : PuzzleSkillAct
{
	public PuzzleSkillActShuffling(GameDataSkill.SkillActData data): base(data)
	{
	}

	public override void UseFromBlock(PuzzleBlockInstance trigger)
	{
		base.UseFromBlock(trigger);
		GameMain.Instance.DitherPan();
		mPickNode.UnLock();
		mPickNode.SceneNode.FSM.DoIdle();
		PuzzlePatternGroup patternGroup = new PuzzlePatternGroup(trigger, PuzzlePatternGroup.Pattern.All);
		// Each inner draw removes a block, so the loop always ends. A pass drops blocks until it
		// finds two whose nodes can be shuffled, and then swaps them. A block left without a
		// partner is not swapped.
		while (patternGroup.BlockList.Count > 1)
		{
			PuzzleBlockInstance A = null;
			PuzzleBlockInstance B = null;
			while (patternGroup.BlockList.Count > 1)
			{
				A = patternGroup.BlockList[UnityEngine.Random.Range(0, patternGroup.BlockList.Count)];
				patternGroup.BlockList.Remove(A);
				if (A.StayingNode != null && A.StayingNode.CanBeShuffled()) break;
				A = null;
			}
			while (patternGroup.BlockList.Count > 0)
			{
				B = patternGroup.BlockList[UnityEngine.Random.Range(0, patternGroup.BlockList.Count)];
				patternGroup.BlockList.Remove(B);
				if (B.StayingNode != null && B.StayingNode.CanBeShuffled()) break;
				B = null;
			}
			if (A != null && B != null)
			{
				A.SwitchNodeToBlock(B);
			}
		}
	}
	public override bool OnPickNode(PuzzleNodeInstance node)
	{
		base.OnPickNode(node);
		mPickNode = node;
		mPickNode.Lock();
		{
			Vector2 step = node.StayingBlock.PuzzleCoreScene.GameScene.GetPivotedBlockCoord(node.StayingBlock);
			step.x = (step.x - 1) / 4.0f - 1.0f;
			step.y = (step.y - 1) / 4.0f - 1.0f;
			GameMain.Instance.OnPetSkillCasting(step.x, step.y);
		}
		GameMain.Instance.EndPicking(this);

		return true;
	}

	public override void CastingSkill(CharacterAnimControll.CastSkillDoneEvent e)
	{
		UnityTimer.Start(GameMain.Instance, 0.7f, () =>
		{
			GameSoundManager.Instance.Play(e.SFX);
			UseFromBlock(mPickNode.StayingBlock);
		});
	}
}
