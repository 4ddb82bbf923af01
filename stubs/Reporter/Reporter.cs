// Stand-in for the in-game log viewer Reporter (Unity Logs Viewer): a component that collects every
// log line from UnityEngine.Application.logMessageReceived, shows and hides, and tells the other
// components on its object through messages: OnPreStart, OnShowReporter, OnHideReporter, OnLog.
// It keeps itself across scene loads; while shown, its child "Logs" shows the lines. The player's
// gesture that opens it and its close button are Open and Close.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class Reporter : MonoBehaviour
{
	public class Log
	{
		public string condition;
	}

	/// <summary>Font size of the log lines.</summary>
	public Vector2 size = new Vector2(32, 32);
	/// <summary>Who the player is, attached to the collected log.</summary>
	public string UserData = string.Empty;

	readonly List<Log> mLogs = new List<Log>();
	bool mShow;
	bool mSending;
	Text mScreen;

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
			mScreen.gameObject.SetActive(value);
			Refresh();
			SendMessage(value ? "OnShowReporter" : "OnHideReporter", null, SendMessageOptions.DontRequireReceiver);
		}
	}

	public void Open() { show = true; }
	public void Close() { show = false; }

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
		mScreen = new GameObject("Logs", typeof(Text)).GetComponent<Text>();
		mScreen.gameObject.SetActive(false);
		mScreen.transform.SetParent(transform, false);
	}

	void Refresh()
	{
		if (mShow)
		{
			mScreen.text = string.Join("\n", mLogs.Select(l => l.condition));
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
		Log log = new Log { condition = condition };
		mLogs.Add(log);
		Refresh();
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
