using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What shows a puzzle board in the puzzle scene, with its allies (pets).
/// </summary>
public class PuzzleScene : MonoBehaviour
{
	public enum PuzzleDir
	{
		Right,
		Down,
	}

	readonly List<PuzzleSkill.SkillCaster> mAllies = new List<PuzzleSkill.SkillCaster>();

	/// <summary>
	/// The board's logic (set by PuzzleSceneInstance).
	/// </summary>
	public PuzzleSceneInstance SceneInstance { get; set; }

	/// <summary>
	/// The pet whose skill is being picked for or cast.
	/// </summary>
	public PuzzleSkill.SkillCaster CastingAlly { get; set; }

	/// <summary>
	/// The player's pets (UserAlly) join the board as its allies with their first skill, shown at
	/// the hub's CharLocator.
	/// </summary>
	void Start()
	{
		foreach (int id in UserDataManager.Instance.AllySave.Allies)
		{
			Transform pet = PoolManager.Spawn(GameSkillManager.Instance.GetCharPrefabNameById(id), Vector3.zero, Quaternion.identity);
			pet.SetParent(GameMain.Instance.puzzleHub.CharLocator, false);
			PuzzleSkill skill = new PuzzleSkill(GameSkillManager.Instance.LoadSkill(GameSkillManager.Instance.LoadAlly(id).SkillId[0]));
			mAllies.Add(new PuzzleSkill.SkillCaster(this, skill, pet.gameObject));
		}
	}

	/// <summary>
	/// Gives each ally mp.
	/// </summary>
	public void AddAllyMP(int mp)
	{
		foreach (PuzzleSkill.SkillCaster ally in mAllies)
		{
			ally.AddMP(mp);
		}
	}

	/// <summary>
	/// Pops the nodes of a line one after another, from the given block towards dir, stepDelay
	/// seconds apart.
	/// </summary>
	public void PopALineFrom(PuzzleBlockInstance from, PuzzleDir dir, float stepDelay)
	{
		PuzzleSceneInstance scene = from.PuzzleCoreScene;
		int count = dir == PuzzleDir.Right ? scene.Width - from.Coord.x : from.Coord.y + 1;
		for (int i = 0; i < count; i++)
		{
			PuzzleBlockInstance block = scene.GetBlockFromCoord(dir == PuzzleDir.Right ? new Vector2(from.Coord.x + i, from.Coord.y) : new Vector2(from.Coord.x, from.Coord.y - i));
			UnityTimer.Start(this, i * stepDelay, () => block.StayingNode.PopSelf(false, PuzzlePoppingMethod.ElimitateType.PuzzleItem));
		}
	}

	/// <summary>
	/// Locks or unlocks every node of the board, each shown by a child of this.
	/// </summary>
	public void SetLockAll(bool b)
	{
		foreach (PuzzleNode node in GetComponentsInChildren<PuzzleNode>())
		{
			if (b)
			{
				node.Node.Lock();
			}
			else
			{
				node.Node.UnLock();
			}
		}
	}

	public PuzzleSkill.SkillCaster GetAlly(int index)
	{
		return mAllies[index];
	}

	/// <summary>
	/// The block's coordinate measured from the board's pivot, the corner below and left of
	/// block (0, 0): that block is at (1, 1).
	/// </summary>
	public Vector2 GetPivotedBlockCoord(PuzzleBlockInstance block)
	{
		return new Vector2(block.Coord.x + 1, block.Coord.y + 1);
	}
}
