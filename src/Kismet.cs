using UnityEngine;

using System.Collections;
using System.Collections.Generic;


/// <summary>
/// Lazily created singleton host for flows and the default sequential task queue.
/// </summary>
public class Kismet : MonoBehaviour
{
	public static int AllTweenNum = 0;
	public static int ActiveTween = 0;

	private static Kismet self;
	private KismetGroupTween mTweenGroups;
	private List<KismetFlow> mActiveFlows = new List<KismetFlow>();

	static Kismet Self()
	{
		if (self == null)
		{
			GameObject kismet = new GameObject("[Kismet]");
			self = kismet.AddComponent<Kismet>();
		}
		return self;
	}
	
	/// <summary>
	/// The first step creates an ordered root group and starts it; later steps are queued behind it
	/// and start only when everything before them has finished.
	/// </summary>
	KismetTask AppendTween(KismetTask tween)
	{
		if (mTweenGroups == null)
		{
			mTweenGroups = new KismetOrderedGroupTween(tween);
			mTweenGroups.Start();
		}
		else
		{
			mTweenGroups += tween;
		}

		return tween;
	}

	KismetFlow AppendFlow(string name, IEnumerator body)
	{
		mActiveFlows.RemoveAll(flow => flow.Finished);
		mActiveFlows.Add(new KismetFlow(name, body));
		return mActiveFlows[mActiveFlows.Count - 1];
	}

	/// <summary>
	/// Removes only the first unfinished flow with a matching id; returns null if none matches.
	/// </summary>
	KismetFlow RemoveFlow(string name)
	{
		for (int i = 0; i < mActiveFlows.Count; ++i)
		{
			KismetFlow flow = mActiveFlows[i];
			if (flow.KismetFlowId == name && !flow.Finished)
			{
				flow.Stop();
				mActiveFlows.RemoveAt(i);
				return flow;
			}
		}
		return null;
	}
	
	public static void LogTween(KismetTask tween, string format, params object[] args)
	{
		// Unnamed tasks are never logged, which keeps the default group quiet.
		if (tween.Name != string.Empty)
			Debug.Log(string.Format("[KISMET:`" + tween.Name + "`]" + format, args));
	}

	/// <summary>
	/// Idle only when no queued task remains and DOTween reports nothing playing.
	/// </summary>
	public static bool Idle()
	{
		return ((Self().mTweenGroups == null) && (DG.Tweening.DOTween.TotalPlayingTweens() <= 0));
	}


	/* Creates and append a flow to scheduler. Multiple flow can exist simultaneously and they are
	 * independent with each other. It allows different phase of game logic.
	 *
	 * @param name   The name of flow
	 * @param body   The calling convention of coroutine
	 * 
	 * @return       Script lifecycle interface of active flow
	 */
	public static KismetFlow CreateFlow(string name, IEnumerator body)
	{
		return Self().AppendFlow(name, body);
	}

	/* Delete flow from execution queue.
	 *
	 * @param name   The Identity Name
	 *
	 * @return       Script lifecycle interface for deleted flow
	*/
	public static KismetFlow DeleteFlow(string name)
	{
		return Self().RemoveFlow(name);
	}

	/* Start a tween and finished after all previous task completed.
	 * The tween will be appended into default group which forces execution in sequantial order.
	 *
	 * @param tween  The KismetTween which is appended to scheduling queue
	 *
	 * @return       Life-cycle control interface
	 */
	public static KismetTask AppendStep(KismetTask tween)
	{
		return Self().AppendTween(tween);
	}
	
	public static KismetTask AppendStep(DG.Tweening.Tween tween, KismetTaskEvent evt = null)
	{
		return Self().AppendTween(new KismetDOTween(tween).OnCompleted(evt));
	}

	public static KismetGroupTween AppendStep(string name, bool order = false)
	{
		// order false gives a parallel group whose children all run together; true gives a
		// sequential group.
		return Self().AppendTween(order == false ? new KismetGroupTween(name) : new KismetOrderedGroupTween(name)) as KismetGroupTween;
	}

	public static void StartUnityCoroutine(IEnumerator coroutine)
	{
		Self().StartCoroutine(coroutine);
	}

	public static void Quit()
	{
		// Stops every flow coroutine but leaves mActiveFlows and mTweenGroups in place.
		Self().StopAllCoroutines();
	}

	/// <summary>
	/// The queue only advances while this is iterated; clearing mTweenGroups afterwards lets the
	/// next AppendStep start a fresh root group.
	/// </summary>
	public static IEnumerator WaitUntilFinish()
	{
		Kismet self = Self();

		/* Waiting for custom Kismet task */
		if (self.mTweenGroups != null)
		{
			while (self.mTweenGroups.Update() != true)
				yield return null;

			self.mTweenGroups = null;
		}

		/* Waiting for DO Link */
		while (DG.Tweening.DOTween.TotalPlayingTweens() > 0)
			yield return null;
	}
}
