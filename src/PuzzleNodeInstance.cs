using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A node (bubble, item or obstacle) on the puzzle board, standing on a block; SceneNode is what
/// shows it.
/// </summary>
public class PuzzleNodeInstance
{
	public enum NodeType
	{
		Normal,
		Item,
	}

	public enum ItemType
	{
		H1,
		V1,
		All,
		ITEM_ROCKETING_U,
		ITEM_ROCKETING_H,
	}

	/// <summary>
	/// The node's colour. Skill target entries hold it as a number, a negative one meaning no
	/// colour; the colour names follow GameMain.TargetType's.
	/// </summary>
	public enum NodeValue
	{
		None = -1,
		Blue,
		Red,
		Yellow,
		Orange,
		Purple,
		Green,
	}

	public enum NodeState
	{
		Poison,
		Recover,
	}

	/// <summary>
	/// What a node is made as: its type, item kind, colour and whether it is a combo node.
	/// </summary>
	[Serializable]
	public struct NodeInitProp
	{
		public NodeType Type;
		public ItemType Item;
		public NodeValue Value;
		public bool Combo;
	}

	/// <summary>
	/// An order to make a node on a block (PuzzleBlockInstance.ExecuteKey): Force replaces the node
	/// standing there, GeneratingEff names the effect played as it appears.
	/// </summary>
	public class NodeKey
	{
		public NodeInitProp Prop;
		public bool Force;
		public string GeneratingEff;
	}

	/// <summary>
	/// A state put on a node, e.g. poison with its strength.
	/// </summary>
	public class StateKey
	{
		public NodeState State;
		public int Round;
		public int Strength;

		public StateKey(NodeState state, int round, int strength)
		{
			State = state;
			Round = round;
			Strength = strength;
		}
	}

	/// <summary>
	/// Score a popped node adds to the level.
	/// </summary>
	public const int PopScore = 10;

	private NodeInitProp mProp;

	/// <summary>
	/// The states put on the node, one of each kind.
	/// </summary>
	private readonly List<StateKey> mStates = new List<StateKey>();

	public PuzzleNodeInstance(NodeInitProp prop)
	{
		mProp = prop;
		Value = prop.Value;
	}

	public PuzzleNode SceneNode { get; set; }

	public PuzzleBlockInstance StayingBlock { get; set; }

	public NodeValue Value { get; set; }

	/// <summary>
	/// The item an item node is, e.g. a rocket.
	/// </summary>
	public ItemType Item { get { return mProp.Item; } }

	public bool IsLocked { get; private set; }

	/// <summary>
	/// The level goal a node of this colour counts toward: Blue, or AutoBlue for a combo node.
	/// </summary>
	public GameMain.TargetType GetTargetType()
	{
		return (GameMain.TargetType)Enum.Parse(typeof(GameMain.TargetType), (mProp.Combo ? "Auto" : "") + Value);
	}

	/// <summary>
	/// Puts the node on the block, leaving the block it stood on empty; its object is named after
	/// the block, e.g. Node_3_4.
	/// </summary>
	public void MoveTo(PuzzleBlockInstance block)
	{
		if (StayingBlock != null)
		{
			StayingBlock.StayingNode = null;
		}
		StayingBlock = block;
		block.StayingNode = this;
		SceneNode.name = "Node_" + block.Coord.x + "_" + block.Coord.y;
	}

	public PuzzlePoppingMethod CreatePoppingMethod(PuzzlePoppingMethod.ElimitateType type)
	{
		return new PuzzlePoppingMethod(type);
	}

	/// <summary>
	/// No node here refuses a way of popping but while it cannot be popped at all.
	/// </summary>
	public bool CanPop(PuzzlePoppingMethod method)
	{
		return CanBePopped();
	}

	/// <summary>
	/// A locked node cannot be popped.
	/// </summary>
	public bool CanBePopped()
	{
		return !IsLocked;
	}

	/// <summary>
	/// Only unlocked normal nodes change places in a shuffle.
	/// </summary>
	public bool CanBeShuffled()
	{
		return IsNormalNode() && !IsLocked;
	}

	public bool IsNormalNode()
	{
		return mProp.Type == NodeType.Normal;
	}

	public bool IsComboNode()
	{
		return mProp.Combo;
	}

	/// <summary>
	/// The node that takes effects aimed at this one: each node here fills one block, so itself.
	/// </summary>
	public PuzzleNodeInstance GetEffectiveNode()
	{
		return this;
	}

	/// <summary>
	/// World position where an item's hit effect plays on this node: where it is shown.
	/// </summary>
	public Vector3 GetPuzzleItemHitPoint()
	{
		return SceneNode.transform.position;
	}

	/// <summary>
	/// Pops the node: it scores, counts toward the level's goals and leaves its block empty for the
	/// board to fill. A poisoned node costs its poison's strength in moves, a recovering one gives
	/// its strength back; a node the player pops (SelfPop) gives the board's pets one MP. What b
	/// chooses is not told by the callers (the hammer passes true, a colour clear false).
	/// </summary>
	public void PopSelf(bool b, PuzzlePoppingMethod.ElimitateType type)
	{
		GameLevel level = GameMain.Instance.Level;
		level.AddScore(PopScore);
		if (IsNormalNode())
		{
			level.AddTargetCount(GetTargetType(), 1);
		}
		foreach (StateKey state in mStates)
		{
			GameMain.Instance.AddMoveStep(state.State == NodeState.Poison ? state.Strength : -state.Strength);
		}
		if (type == PuzzlePoppingMethod.ElimitateType.SelfPop)
		{
			StayingBlock.PuzzleCoreScene.GameScene.AddAllyMP(1);
		}
		StayingBlock.StayingNode = null;
		StayingBlock = null;
		UnityEngine.Object.Destroy(SceneNode.gameObject);
	}

	/// <summary>
	/// A locked node is left alone by the board until unlocked.
	/// </summary>
	public void Lock()
	{
		IsLocked = true;
	}

	public void UnLock()
	{
		IsLocked = false;
	}

	public void DoIdle()
	{
		SceneNode.FSM.DoIdle();
	}

	/// <summary>
	/// Puts the state on the node, in place of one of the same kind.
	/// </summary>
	public void AddNodeState(StateKey key)
	{
		mStates.RemoveAll(state => state.State == key.State);
		mStates.Add(key);
	}
}
