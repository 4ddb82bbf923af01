/*
 * Runs a coroutine body as a flow that can be stopped and suspended, and that can yield nested
 * IEnumerators. A stack holds the running chain: a yielded enumerator is pushed and run, and when
 * it ends it is popped and its parent resumes. The driving coroutine starts in the constructor, so
 * a flow runs as soon as it is created.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class KismetFlow
{
	public string KismetFlowId = string.Empty;
	private bool mRequestWait = true;
	private bool mRequestQuit = true;

	/// <summary>
	/// Assigning Current pushes a new level rather than replacing the top one.
	/// </summary>
	IEnumerator Current {
		get { return mNestedStack.Peek (); }
		set { mNestedStack.Push (value); }
	}

	public KismetFlow (string name, IEnumerator entrypoint)
	{
		KismetFlowId = name;
		mRequestQuit = false;
		mRequestWait = false;

		mNestedStack = new Stack<IEnumerator> ();
		Current = entrypoint;

		Kismet.StartUnityCoroutine (SequenceCorountine ());
	}

	public void Stop ()
	{
		mRequestQuit = true;
	}

	/// <summary>
	/// This is true both after Stop and after the body ends, so the two cases cannot be told apart.
	/// </summary>
	public bool Finished {
		get { return mRequestQuit; }
	}

	public void Suspend (bool pause)
	{
		mRequestWait = pause;
	}

	IEnumerator SequenceCorountine ()
	{
		while (true) {
			if (mRequestQuit == true) {
				break;
			}

			if (mRequestWait == true) {
				yield return null;
				continue;
			}

			if (Current.MoveNext () == true) {
				// A nested enumerator is pushed and then advanced in the same frame, with no frame
				// yielded in between.
				if (Current.Current is IEnumerator) {
					Current = (IEnumerator)Current.Current;
				} else {
					yield return Current.Current;
				}
			} else {
				// The parent level resumes in the same frame. The flow ends only when the entry
				// enumerator itself is exhausted.
				mNestedStack.Pop ();

				if (mNestedStack.Count > 0)
					continue;

				Debug.Log (DateTime.Now.ToShortTimeString () + " Kismet [" + KismetFlowId + "] done!");
				mRequestQuit = true;
				break;
			}
		}
	}

	Stack<IEnumerator> mNestedStack;
}
