using UnityEngine;
using PelviRio;

public class PanFinishMovementEvent : CitrusGameEvent { }


public class UIPanMovementEvent : MonoBehaviour
{
	// Use this for initialization
	void Awake () {
		
	}
	
	// Update is called once per frame
	void Update () {	
	}

	/// <summary>
	/// Called when the pan animation ends; raises the finish event for listeners.
	/// </summary>
	public void FinishMovement()
	{
		CitrusEventManager.instance.Raise(new PanFinishMovementEvent());
	}
}
