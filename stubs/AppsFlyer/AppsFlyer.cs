// Stand-in for the AppsFlyer Unity plugin (AppsFlyer): nothing is sent anywhere; the settings and
// every tracked event, with its values in the order given, are logged with Debug.Log.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class AppsFlyer
{
	public static void setAppsFlyerKey(string key)
	{
		Debug.Log("AppsFlyer stand-in: dev key set (" + (key ?? string.Empty).Length + " characters)");
	}

	public static void setAppID(string appId)
	{
		Debug.Log("AppsFlyer stand-in: app id " + appId);
	}

	public static void trackAppLaunch()
	{
		Debug.Log("AppsFlyer stand-in: app launch tracked");
	}

	public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
	{
		string values = eventValues == null ? string.Empty : string.Join(", ", eventValues.Select(kv => kv.Key + "=" + kv.Value));
		Debug.Log("AppsFlyer stand-in: event " + eventName + " {" + values + "}");
	}
}
