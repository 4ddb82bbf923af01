// Stand-in for the in-game log viewer Reporter (Unity Logs Viewer): a component that collects every
// log line from UnityEngine.Application.logMessageReceived, shows and hides, and tells the other
// components on its object through messages: OnPreStart, OnShowReporter, OnHideReporter, OnLog.
using System.Collections.Generic;
using UnityEngine;

public class Reporter : MonoBehaviour
{
	public class Log
	{
		public LogType logType;
		public string condition;
		public string stacktrace;
	}

	/// <summary>Font size of the log lines.</summary>
	public Vector2 size = new Vector2(32, 32);
	/// <summary>Who the player is, attached to the collected log.</summary>
	public string UserData = string.Empty;

	readonly List<Log> mLogs = new List<Log>();
	bool mShow;
	bool mSending;

	public bool show
	{
		get { return mShow; }
		set
		{
			if (mShow == value)
			{
				return;
			}
			mShow = value;
			SendMessage(value ? "OnShowReporter" : "OnHideReporter", null, SendMessageOptions.DontRequireReceiver);
		}
	}

	void OnEnable()
	{
		Application.logMessageReceived += OnLogMessage;
	}

	void OnDisable()
	{
		Application.logMessageReceived -= OnLogMessage;
	}

	void Start()
	{
		SendMessage("OnPreStart", null, SendMessageOptions.DontRequireReceiver);
	}

	void OnLogMessage(string condition, string stackTrace, LogType type)
	{
		Log log = new Log { logType = type, condition = condition, stacktrace = stackTrace };
		mLogs.Add(log);
		// A line logged by a receiver of OnLog is kept but not sent again, so it cannot loop.
		if (mSending)
		{
			return;
		}
		mSending = true;
		try
		{
			SendMessage("OnLog", log, SendMessageOptions.DontRequireReceiver);
		}
		finally
		{
			mSending = false;
		}
	}
}
