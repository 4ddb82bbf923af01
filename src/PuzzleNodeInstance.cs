using System;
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

	public PuzzleNode SceneNode { get; set; }

	public PuzzleBlockInstance StayingBlock { get; set; }

	public NodeValue Value { get; set; }

	public PuzzlePoppingMethod CreatePoppingMethod(PuzzlePoppingMethod.ElimitateType type)
	{
		throw new NotImplementedException();
	}

	public bool CanPop(PuzzlePoppingMethod method)
	{
		throw new NotImplementedException();
	}

	public bool CanBePopped()
	{
		throw new NotImplementedException();
	}

	public bool CanBeShuffled()
	{
		throw new NotImplementedException();
	}

	public bool IsNormalNode()
	{
		throw new NotImplementedException();
	}

	public bool IsComboNode()
	{
		throw new NotImplementedException();
	}

	/// <summary>
	/// The node that takes effects aimed at this one.
	/// </summary>
	public PuzzleNodeInstance GetEffectiveNode()
	{
		throw new NotImplementedException();
	}

	/// <summary>
	/// World position where an item's hit effect plays on this node.
	/// </summary>
	public Vector3 GetPuzzleItemHitPoint()
	{
		throw new NotImplementedException();
	}

	public void PopSelf(bool b, PuzzlePoppingMethod.ElimitateType type)
	{
		throw new NotImplementedException();
	}

	/// <summary>
	/// A locked node is left alone by the board until unlocked.
	/// </summary>
	public void Lock()
	{
		throw new NotImplementedException();
	}

	public void UnLock()
	{
		throw new NotImplementedException();
	}

	public void DoIdle()
	{
		throw new NotImplementedException();
	}

	public void AddNodeState(StateKey key)
	{
		throw new NotImplementedException();
	}
}
