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
		public void DoIdle()
		{
			throw new NotImplementedException();
		}
	}

	public NodeFSM FSM { get; set; }

	public PuzzleNodeInstance Node { get; set; }

	void Awake()
	{
		GetComponent<Button>().onClick.AddListener(() => GameMain.Instance.TapNode(Node));
	}
}
