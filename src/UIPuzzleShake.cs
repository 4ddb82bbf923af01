/*
 * Plays an Animator trigger named by each PerformPuzzleShake event, listening only while this
 * component is enabled.
 */
using PelviRio;
using UnityEngine;

/// <summary>
/// Just For Stupid Shakes :)
/// </summary>
public class UIPuzzleShake : MonoBehaviour
{
	Animator anim;

	void Awake () 
	{
		// Awake runs before OnEnable, so the Animator is cached before any event can arrive.
		anim = GetComponent<Animator>();	
	}
		
	void OnEnable()
	{
		CitrusEventManager.instance.AddListener<PerformPuzzleShake>(OnPerformPuzzleShake, false);
	}

	void OnDisable()
	{
		CitrusEventManager.instance.RemoveListener<PerformPuzzleShake>(OnPerformPuzzleShake);
	}

	#region EventListeners

	void OnPerformPuzzleShake (PerformPuzzleShake e)
	{
		// The event carries the trigger name.
		anim.SetTrigger(e.trigger);
	}

	#endregion
}
