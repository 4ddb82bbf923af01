/*
 * Turns a picked plain, poppable, non-combo node into a rocket item. OnPickNode rejects any other
 * node, locks the chosen one, starts the pet cast toward it and ends picking. CastingSkill plays
 * the hit effect above the node, then after 0.2 s calls UseFromBlock and plays the sound.
 * UseFromBlock unlocks the node and forces the trigger block to regenerate it as an item with no
 * colour and no combo.
 */
using System;
using UnityEngine;

public class PuzzleSkillActRocketing : PuzzleSkillAct
{
	public PuzzleSkillActRocketing(GameDataSkill.SkillActData data): base(data)
	{
	}

	public override void UseFromBlock(PuzzleBlockInstance trigger)
	{
		base.UseFromBlock(trigger);
		mPickNode.UnLock();
		mPickNode.SceneNode.FSM.DoIdle();
		PuzzleNodeInstance.NodeKey key = new PuzzleNodeInstance.NodeKey();
		key.Prop.Type = PuzzleNodeInstance.NodeType.Item;
		// Integer Random.Range excludes its maximum, so this yields 0 or 1 and each rocket
		// direction is equally likely.
		key.Prop.Item = UnityEngine.Random.Range(0,2)==0? PuzzleNodeInstance.ItemType.ITEM_ROCKETING_U: PuzzleNodeInstance.ItemType.ITEM_ROCKETING_H;
		key.Prop.Value = PuzzleNodeInstance.NodeValue.None;
		key.Force = true;
		key.Prop.Combo = false;
		key.GeneratingEff = "FX_LastBouns_Target";
		trigger.ExecuteKey(key);
	}
	
	public override bool DarkOnPanOrNode()
	{
		return false;
	}

	public override bool IsTargetNode(PuzzleNodeInstance node)
	{
		return node.IsNormalNode() && !node.IsComboNode() && node.CanBePopped();
	}

	public override bool OnPickNode(PuzzleNodeInstance node)
	{
		if (!IsTargetNode(node)) return false;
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
		Vector3 HitEffPosition = mPickNode.SceneNode.transform.parent.TransformPoint(mPickNode.SceneNode.transform.localPosition+ new Vector3(0,0.5f* GameMain.Instance.GetBlockSize(0).y,-100));
		GameUtility.PlayPooledAuto(e.HitEffName, GameMain.Instance.GetPopEffLayer("default"), HitEffPosition, Vector3.one, Quaternion.identity, null);
		UnityTimer.Start(GameMain.Instance, 0.2f, () =>
		{
			UseFromBlock(mPickNode.StayingBlock);
			GameSoundManager.Instance.Play(e.SFX);
		});
	}
}
