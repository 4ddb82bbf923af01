using System;
using UnityEngine;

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

	public virtual void Use(PuzzleSkill.SkillCaster caster)
	{
		throw new NotImplementedException();
	}

	public virtual void UseFromBlock(PuzzleBlockInstance trigger)
	{
		throw new NotImplementedException();
	}

	public virtual bool IsTargetNode(PuzzleNodeInstance node)
	{
		throw new NotImplementedException();
	}

	/// <summary>
	/// Whether the board darkens while the player picks for this act.
	/// </summary>
	public virtual bool DarkOnPanOrNode()
	{
		throw new NotImplementedException();
	}

	/// <summary>
	/// Returns whether the node was taken; false leaves picking open.
	/// </summary>
	public virtual bool OnPickNode(PuzzleNodeInstance node)
	{
		throw new NotImplementedException();
	}

	public virtual void CastingSkill(CharacterAnimControll.CastSkillDoneEvent e)
	{
		throw new NotImplementedException();
	}

	/// <summary>
	/// The act's target entry id, for the caster to collect its targets.
	/// </summary>
	protected int GetTarget()
	{
		return mData.TargetId;
	}

	/// <summary>
	/// How many targets the act takes.
	/// </summary>
	protected int GetCount()
	{
		throw new NotImplementedException();
	}
}
