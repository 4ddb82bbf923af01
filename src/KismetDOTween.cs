using UnityEngine;
using DG.Tweening;

/// <summary>
/// Wraps a DOTween tween, pausing it at construction so it plays only when the scheduler starts
/// this task.
/// </summary>
public class KismetDOTween : KismetTask
{
	public KismetDOTween(Tween tween)
	{
		tween.Pause();
		mDOTween = tween;
		mFinished = false;
		// Replaces any OnComplete callback already set on the tween.
		mDOTween.OnComplete(() =>  
		{
			mFinished = true;
		});
	}

	public override void Start()
	{
		base.Start();
		mDOTween.Play();
	}

	public override bool Update()
	{
		if (Done == true)
			return true;

		// A tween killed, or whose target was destroyed, before completing is finished too.
		return (mFinished == true || mDOTween.IsActive() == false) && FireFinishEvent();
	}

	private Tween mDOTween;
	private bool mFinished;
}
