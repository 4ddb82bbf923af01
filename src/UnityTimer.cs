using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Runs an action once after a delay, as a coroutine. The static Start and the owner form of
/// StartTimer run it on the owner's coroutines, so it is dropped when the owner is disabled or
/// destroyed first; the other StartTimer runs it on the shared timer object.
/// </summary>
public class UnityTimer : MonoBehaviour
{
	public static void Start(MonoBehaviour owner, float seconds, Action action)
	{
		if (owner == null)
		{
			throw new ArgumentNullException("owner");
		}
		owner.StartCoroutine(crWait(seconds, action));
	}

	public void StartTimer(float seconds, Action action)
	{
		Start(this, seconds, action);
	}

	public void StartTimer(MonoBehaviour owner, float seconds, Action action)
	{
		Start(owner, seconds, action);
	}

	private static IEnumerator crWait(float seconds, Action action)
	{
		yield return new WaitForSeconds(seconds);
		if (action != null)
		{
			action();
		}
	}
}
