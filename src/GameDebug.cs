using UnityEngine;

/// <summary>
/// Game-side logging; every message goes on to UnityEngine.Debug. The three-part form writes
/// "[tag] title: message" ("title: message" when the tag is empty).
/// </summary>
public static class GameDebug
{
	public static void Log(object message)
	{
		Debug.Log(message);
	}

	public static void Log(string title, string tag, string message)
	{
		Debug.Log(Compose(title, tag, message));
	}

	public static void LogWarning(object message)
	{
		Debug.LogWarning(message);
	}

	public static void LogError(object message)
	{
		Debug.LogError(message);
	}

	private static string Compose(string title, string tag, string message)
	{
		string text = title + ": " + message;
		if (!string.IsNullOrEmpty(tag))
		{
			text = "[" + tag + "] " + text;
		}
		return text;
	}
}
