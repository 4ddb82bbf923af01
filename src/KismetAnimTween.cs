using UnityEngine;

/// <summary>
/// 动画运行
/// </summary>
public class KismetAnimTween : KismetTask
{
	private float mDuration;
	private float mElapsed;
	private Animator mAnimator;
	private string mStatName = string.Empty;

	/// <summary>
	/// 构造函数
	/// </summary>
	/// <param name="anim">Animator组件</param>
	/// <param name="clip">Clip名称</param>
	public KismetAnimTween(Animator anim, string clip)
	{
		mStatName = clip;
		mAnimator = anim;
	}

	/// <summary>
	/// 开始
	/// </summary>
	public override void Start()
	{
		base.Start();

		mAnimator.Play(mStatName);
		// Play takes effect at the animator's next update; updating it by no time now makes the
		// length read below the new state's.
		mAnimator.Update(0f);
		mDuration = mAnimator.GetCurrentAnimatorStateInfo(0).length;

		mElapsed = 0;
	}

	/// <summary>
	/// 更新
	/// </summary>
	public override bool Update()
	{
		if (Done == true)
			return true;

		mElapsed += Time.deltaTime;

		return mElapsed >= mDuration && FireFinishEvent();
	}
}
