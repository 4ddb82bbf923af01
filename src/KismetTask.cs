/*
 * Base task lifecycle shared by every Kismet step. The constructor counts the task in AllTweenNum.
 * Start counts it as active, runs the kick-start callback and sets Work. FireFinishEvent reverses
 * both counters, runs the completion callback, sets Done and returns true.
 */
using UnityEngine;

public class KismetTask
{
	public KismetTask()
	{
		Kismet.AllTweenNum++;

		Name = string.Empty;
		Done = false;
		Work = false;
	}

	protected KismetTaskEvent mOnKickStart;
	protected KismetTaskEvent mOnCompleted;

	public string Name { get; set; }

	public bool Done {get; set;}

	public bool Work {get; set;}

	public KismetTask OnKickStart(KismetTaskEvent evt)
	{
		mOnKickStart = evt;
		return this;
	}

	public KismetTask OnCompleted(KismetTaskEvent evt)
	{
		mOnCompleted = evt;
		return this;
	}

	/// <summary>
	/// With no override, a task reports done as soon as it is polled, without firing its finish
	/// event.
	/// </summary>
	public virtual bool Update()
	{
		return true;
	}

	public virtual void Start()
	{
		Kismet.ActiveTween++;
		Kismet.LogTween(this, "Start()");

		if ( mOnKickStart != null )
			mOnKickStart();
		
		Work = true;
		Done = false;
	}

	/// <summary>
	/// It always returns true, so subclasses can write "condition &amp;&amp; FireFinishEvent()" and
	/// fire it only on the update where the condition first holds.
	/// </summary>
	public virtual bool FireFinishEvent()
	{
		Kismet.ActiveTween--;
		Kismet.AllTweenNum--;

		Kismet.LogTween(this, "FireFinishEvent()");

		if ( mOnCompleted != null )
			mOnCompleted();

		Work = false;
		Done = true;
		return true;
	}
}
