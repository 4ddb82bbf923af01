using System;
using UnityEngine;

/// <summary>
/// What shows a PuzzleNodeInstance on the board; FSM runs its animation states.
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
}
