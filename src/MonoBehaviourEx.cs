/*
 * A MonoBehaviour base class that adds checks for the Android Home key and for Escape, which Unity
 * reports for the Android back button. Each check is true only on the frame the key goes down, and
 * only on Android.
 */
using UnityEngine;

public class MonoBehaviourEx : MonoBehaviour
{
	public void Assert(bool cond)
	{}

	public void Assert(bool cond, string format, params object[] args)
	{}

	public void UnityLog(string format, params object[] args)
	{}

	public bool IsAndroidHomePressed()
	{
		return (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Home));
	}
	
	public bool IsAndroidReturnPressed()
	{
		return (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape));
	}
}
