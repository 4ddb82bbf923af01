/*
 * Times foreground sessions. Update adds frame time while the foreground flag is set, and both the
 * focus and pause callbacks go through SetIsForeBackground, which counts focus without pause as
 * foreground. Leaving the foreground reports the floored seconds to two trackers and resets the
 * timer, and the next return to the foreground re-sends login user info.
 */
using UnityEngine;

public class AppForeground : MonoBehaviour
{
	private bool _isFocus = false;
	private bool _isPause = false;
	private bool _isForegroud = false;
	private bool _isUploadT0F;

	private float _foregroudTime = 0;


	private void Start()
	{
		DontDestroyOnLoad(this.gameObject);
	}

	void OnEnable()
	{
		_isFocus = true;
		_isPause = false;
		_isForegroud = true;
	}

	void Update()
	{
		if (_isForegroud)
		{
			_foregroudTime += Time.deltaTime;
		}
	}

	void OnApplicationFocus(bool hasFocus)
	{
		_isFocus = hasFocus;
		SetIsForeBackground();
	}

	void OnApplicationPause(bool pauseStatus)
	{
		_isPause = pauseStatus;
		SetIsForeBackground();
	}

	void SetIsForeBackground()
	{
		bool wasInForeground = _isForegroud;
		if (_isFocus && !_isPause)
		{
			//进入前台 开始计时
			_isForegroud = true;
			Debug.Log("进入前台开始计时");
			if (_isUploadT0F)
			{
				UPTraceAnalysisManager.TrackLoginSuccessUserInfo();
				AppsFlyerTrackerManager.TrackAFLoginSuccessUserInfo();
				_isUploadT0F = false;
			}
		}
		else
		{
			//进入后台 结束计时
			_isForegroud = false;
			// Only a real switch reports, so a repeated background callback sends nothing; for
			// example, 12.7 s is reported as 12.
			if (wasInForeground != _isForegroud)
			{
				_isUploadT0F = true;

				_foregroudTime = Mathf.Floor(_foregroudTime);
				Debug.Log("进入后台结束计时，打点" + _foregroudTime);
				UPTraceAnalysisManager.TrackGameDuration(_foregroudTime);
				AppsFlyerTrackerManager.TrackAFGameDuration(_foregroudTime);
				_foregroudTime = 0;
			}
		}
	}
}
