/*
 * Groups of tasks that finish when every child has finished. The plain group starts all children
 * together and polls every one of them each Update. KismetOrderedGroupTween runs the children one
 * at a time: only the head is started, and when it reports done it is removed and the next one is
 * started. An empty group finishes on its first Update.
 */
using System.Collections.Generic;

public class KismetGroupTween : KismetTask
{
	protected List<KismetTask> mTweens;

	public KismetGroupTween(string name)
	{
		Name = name;
		mTweens = new List<KismetTask>();
	}

	public KismetGroupTween()
	{
		mTweens = new List<KismetTask>();
	}

	public KismetGroupTween(params KismetTask[] tweens)
	{
		mTweens = new List<KismetTask>();
		mTweens.AddRange(tweens);
	}

	/// <summary>
	/// The group keeps and changes the list passed in: children are removed from it as they finish.
	/// </summary>
	public KismetGroupTween(List<KismetTask> tweens)
	{
		mTweens = tweens;
	}

	public int Length
	{ 
		get { return mTweens.Count; } 
	}

	public static KismetGroupTween operator + (KismetGroupTween cluster, KismetTask sub)
	{
		return cluster.Append(sub);
	}

	/// <summary>
	/// A child appended to a running group starts at once, so it runs alongside the children
	/// already there.
	/// </summary>
	public virtual KismetGroupTween Append(KismetTask sub)
	{
		mTweens.Add(sub);

		if (Work == true)
			sub.Start();

		return this;
	}

	public override void Start()
	{
		base.Start();

		foreach (var item in mTweens)
			item.Start();
	}

	public override bool Update()
	{
		if (Done == true)
			return true;

		if (mTweens.Count <= 0)
			return FireFinishEvent();

		// Decrementing i after RemoveAt keeps the next child from being skipped. For example, if
		// children at 0 and 1 both finish, i goes back to 0 and the old child 1 is still updated.
		for (int i = 0; i < mTweens.Count; ++i)
		{
			KismetTask tween = mTweens[i];
			if (tween.Update() == true)
				mTweens.RemoveAt(i--);
		}

		return mTweens.Count <= 0 && FireFinishEvent();
	}
}



public class KismetOrderedGroupTween : KismetGroupTween
{
	public KismetOrderedGroupTween()
	{}

	public KismetOrderedGroupTween(string name)
	: base(name)
	{}

	public KismetOrderedGroupTween(params KismetTask[] tweens) 
	: base(tweens)
	{}

	public KismetOrderedGroupTween(List<KismetTask> tweens)
	: base(tweens)
	{}

	/// <summary>
	/// A child appended to a running group starts here only if it is the sole entry. Otherwise it
	/// waits until the children ahead of it finish.
	/// </summary>
	public override KismetGroupTween Append(KismetTask sub)
	{
		mTweens.Add(sub);

		if (Work == true && mTweens.Count == 1)
			sub.Start();

		return this;
	}

	/// <summary>
	/// This repeats the bookkeeping of KismetTask.Start without calling base.Start, so that only
	/// the head child is started.
	/// </summary>
	public override void Start()
	{
		Kismet.ActiveTween++;
		Kismet.LogTween(this, "Start()");
		
		if ( mOnKickStart != null )
			mOnKickStart();
		
		Work = true;
		Done = false;
		
		if (mTweens.Count > 0)
			mTweens[0].Start();
	}

	public override bool Update()
	{
		if (Done == true)
			return true;

		if (mTweens.Count <= 0)
			return FireFinishEvent();

		// Only the head child is polled. Later children receive no Update until they reach the
		// front.
		if (mTweens[0].Update() == true)
		{
			mTweens.RemoveAt(0);
			if (mTweens.Count > 0)
				mTweens[0].Start();
			else
				return FireFinishEvent();
		}

		return false;
	}
}
