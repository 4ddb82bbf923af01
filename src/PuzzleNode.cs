using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What shows a PuzzleNodeInstance on the board; FSM runs its animation states. Tapping it (its
/// Button) hands the node to GameMain.
/// </summary>
public class PuzzleNode : MonoBehaviour
{
	public class NodeFSM
	{
		private readonly Image mImage;

		public NodeFSM(Image image)
		{
			mImage = image;
		}

		/// <summary>
		/// Back to the idle look: the node's image in its own colours.
		/// </summary>
		public void DoIdle()
		{
			mImage.color = Color.white;
		}

		/// <summary>
		/// The dark look of a node the player cannot pick.
		/// </summary>
		public void DoDark()
		{
			mImage.color = Color.gray;
		}
	}

	public NodeFSM FSM { get; set; }

	public PuzzleNodeInstance Node { get; set; }

	void Awake()
	{
		FSM = new NodeFSM(GetComponent<Image>());
		GetComponent<Button>().onClick.AddListener(() => GameMain.Instance.TapNode(Node));
	}
}
