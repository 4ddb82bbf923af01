using UnityEngine;


/// <summary>
/// Kismet 时间延迟
/// </summary>
public class KismetTimeWaitTween : KismetTask
{
	/// <summary>
	/// 构造函数
	/// </summary>
	/// <param name="duration">延时时长</param>
	public KismetTimeWaitTween(float duration)
	{
		mElapsed = 0;
		mDuration = duration;
	}

	/// <summary>
	/// 更新函数
	/// </summary>
	/// <returns>是否结束</returns>
	public override bool Update()
	{
		if (Done == true)
			return true;

		// Time is added in Update, so it counts only frames where this task is updated.
		mElapsed += Time.deltaTime;

		return mElapsed >= mDuration && FireFinishEvent();
	}

	float mElapsed;
	float mDuration;
}
