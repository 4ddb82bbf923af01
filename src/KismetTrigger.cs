/*
 * A task that starts a wrapped task once a condition delegate returns true. It then finishes when
 * the wrapped task's Update reports done. KismetAnimParamTrigger uses an animator bool parameter
 * as the condition and clears the bool once it fires.
 */
using UnityEngine;
using DG.Tweening;




public class KismetTrigger : KismetTask
{
	public KismetTrigger(KismetEvaluation cond, KismetTask task, bool autoreset)
	{
		mEvaluator = cond;
		mTween = task;
		mAutoReset = autoreset;
	}

	public KismetTrigger(KismetEvaluation cond, KismetTask task)
	{
		mEvaluator = cond;
		mTween = task;
		mAutoReset = false;
	}

	protected KismetTaskEvent mOnTrigger;
	protected KismetTaskEvent mOnReset;
	protected KismetEvaluation mEvaluator;
	protected KismetTask mTween;
	protected bool mAutoReset = true;
	protected bool mExecuted = true;

	public KismetTask OnReset(KismetTaskEvent evt)
	{
		mOnReset = evt;
		return this;
	}

	public KismetTask OnTrigger(KismetTaskEvent evt)
	{
		mOnTrigger = evt;
		return this;
	}

	public override void Start()
	{
		base.Start();
		// Arming happens in Start. Until Start runs, the condition is not acted on.
		mExecuted = false;
	}

	public override bool Update()
	{
		if (Done == true)
			return true;

		if ( mEvaluator() == true && mExecuted == false )
		{
			mExecuted = true;
			mTween.Start();

			if ( mOnTrigger != null )
				mOnTrigger ();

			// Auto-reset sets mExecuted back to false right away. The return check below then
			// fails, so the trigger fires again whenever the condition holds instead of finishing.
			if ( mAutoReset == true )
			{
				if ( mOnReset != null )
					mOnReset ();

				mExecuted = false;
			}
		}

		// Because && short-circuits, the wrapped task is polled only after the trigger has fired.
		return mExecuted == true && mTween.Update () == true && FireFinishEvent();
	}
}



public class KismetAnimParamTrigger : KismetTrigger
{
	public KismetAnimParamTrigger(Animator animator, string signal, KismetTask task)
	: base(() => {return animator.GetBool(signal);}, task)
	{
		OnTrigger(() => {animator.SetBool(signal, false);});
	}
}
