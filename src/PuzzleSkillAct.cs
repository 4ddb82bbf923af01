using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using PelviRio;

/// <summary>
/// One act of a pet skill. An act either picks a node on the board (OnPickNode, then the pet's
/// cast calls CastingSkill, which applies UseFromBlock) or acts at once through Use.
/// </summary>
public class PuzzleSkillAct
{
	protected GameDataSkill.SkillActData mData;

	/// <summary>
	/// The node picked for this act, kept until the cast applies it.
	/// </summary>
	protected PuzzleNodeInstance mPickNode;

	public PuzzleSkillAct(GameDataSkill.SkillActData data)
	{
		mData = data;
	}

	/// <summary>
	/// Applies the act at GetCount() of the caster's targets, drawn at random.
	/// </summary>
	public virtual void Use(PuzzleSkill.SkillCaster caster)
	{
		List<PuzzleBlockInstance> targets = caster.GetTargets(GetTarget());
		for (int count = GetCount(); count > 0 && targets.Count > 0; count--)
		{
			PuzzleBlockInstance block = targets[UnityEngine.Random.Range(0, targets.Count)];
			targets.Remove(block);
			UseFromBlock(block);
		}
	}

	/// <summary>
	/// Applies the act at the trigger block; the game, locked for the pet's cast, goes on.
	/// </summary>
	public virtual void UseFromBlock(PuzzleBlockInstance trigger)
	{
		GameMain.Instance.UnLockGame(GameMain.GameState.Running, false);
	}

	/// <summary>
	/// Whether the node may be picked for this act: by default any node that can be popped.
	/// </summary>
	public virtual bool IsTargetNode(PuzzleNodeInstance node)
	{
		return node.CanBePopped();
	}

	/// <summary>
	/// Whether picking for this act darkens the board's pan (true) or the nodes it cannot take.
	/// </summary>
	public virtual bool DarkOnPanOrNode()
	{
		return true;
	}

	/// <summary>
	/// Darkens the board while the player picks for this act: its pan behind the nodes, or the
	/// nodes the act cannot take (DarkOnPanOrNode); false lights it again.
	/// </summary>
	public void DarkBoard(bool dark)
	{
		PuzzleScene pan = GameMain.Instance.GetScene(0);
		pan.GetComponent<Image>().color = dark && DarkOnPanOrNode() ? Color.gray : Color.white;
		foreach (PuzzleNode node in pan.GetComponentsInChildren<PuzzleNode>())
		{
			if (dark && !DarkOnPanOrNode() && !IsTargetNode(node.Node))
			{
				node.FSM.DoDark();
			}
			else
			{
				node.FSM.DoIdle();
			}
		}
	}

	/// <summary>
	/// Returns whether the node was taken; false leaves picking open.
	/// </summary>
	public virtual bool OnPickNode(PuzzleNodeInstance node)
	{
		CitrusEventManager.instance.Raise(new UIGameTopInfo.UITopInfoEvent(false));
		return true;
	}

	/// <summary>
	/// The cast's hit on the picked node: its effect and sound play there and the act applies at
	/// the node's block.
	/// </summary>
	public virtual void CastingSkill(CharacterAnimControll.CastSkillDoneEvent e)
	{
		GameUtility.PlayPooledAuto(e.HitEffName, GameMain.Instance.GetPopEffLayer("default"), mPickNode.GetPuzzleItemHitPoint(), Vector3.one, Quaternion.identity);
		GameSoundManager.Instance.Play(e.SFX);
		UseFromBlock(mPickNode.StayingBlock);
	}

	/// <summary>
	/// The act's target entry id, for the caster to collect its targets.
	/// </summary>
	protected int GetTarget()
	{
		return mData.TargetId;
	}

	/// <summary>
	/// How many targets the act takes: one of its Count, drawn with the chances of CountProb.
	/// </summary>
	protected int GetCount()
	{
		return GameUtility.RandomFromList<int>(mData.Count, mData.CountProb);
	}
}
