using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A cell of the puzzle board, at Coord, holding the node that stays on it.
/// </summary>
public class PuzzleBlockInstance
{
	/// <summary>
	/// A cell's column (x) and row (y).
	/// </summary>
	public struct BlockCoord
	{
		public int x;
		public int y;

		public BlockCoord(int x, int y)
		{
			this.x = x;
			this.y = y;
		}
	}

	public BlockCoord Coord { get; set; }

	public PuzzleNodeInstance StayingNode { get; set; }

	/// <summary>
	/// What shows the block on the board.
	/// </summary>
	public GameObject SceneBlock { get; set; }

	/// <summary>
	/// The board this block belongs to.
	/// </summary>
	public PuzzleSceneInstance PuzzleCoreScene { get; set; }

	/// <summary>
	/// The board this block belongs to (the same as PuzzleCoreScene).
	/// </summary>
	public PuzzleSceneInstance SceneInstance
	{
		get
		{
			return PuzzleCoreScene;
		}
	}

	/// <summary>
	/// Makes the node the key describes on this block, shown by an object under the board's scene
	/// that the player taps. A block holding a node keeps it unless the key forces its place.
	/// </summary>
	public void ExecuteKey(PuzzleNodeInstance.NodeKey key)
	{
		if (StayingNode != null)
		{
			if (!key.Force)
			{
				return;
			}
			UnityEngine.Object.Destroy(StayingNode.SceneNode.gameObject);
			StayingNode.StayingBlock = null;
			StayingNode = null;
		}
		PuzzleNodeInstance node = new PuzzleNodeInstance(key.Prop);
		GameObject sceneNode = new GameObject("Node", typeof(Image), typeof(Button), typeof(PuzzleNode));
		sceneNode.transform.SetParent(PuzzleCoreScene.GameScene.transform, false);
		node.SceneNode = sceneNode.GetComponent<PuzzleNode>();
		node.SceneNode.Node = node;
		sceneNode.GetComponent<Image>().sprite = Resources.Load<Sprite>(node.IsNormalNode() ? UIUtilityManager.GetPicPath(node.GetTargetType(), 0) : "Puzzle/" + node.Item);
		node.MoveTo(this);
		if (key.GeneratingEff != null)
		{
			GameUtility.PlayPooledAuto(key.GeneratingEff, GameMain.Instance.GetPopEffLayer("default"), sceneNode.transform.position, Vector3.one, Quaternion.identity);
		}
	}

	/// <summary>
	/// Swaps this block's node with the other block's node.
	/// </summary>
	public void SwitchNodeToBlock(PuzzleBlockInstance other)
	{
		PuzzleNodeInstance mine = StayingNode;
		PuzzleNodeInstance theirs = other.StayingNode;
		theirs.StayingBlock = null;
		mine.MoveTo(other);
		theirs.MoveTo(this);
	}
}
