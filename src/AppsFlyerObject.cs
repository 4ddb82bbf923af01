using UnityEngine;
using PelviRio;

/// <summary>
/// Sets up the AppsFlyer tracker once per session; AppsFlyerTrackerManager calls InitAppsFlyerSDK
/// before every report.
/// </summary>
public class AppsFlyerObject : Singleton<AppsFlyerObject>
{
    /// <summary>
    /// The game's AppsFlyer dev key. It is not part of the project, so it is empty until set.
    /// </summary>
    public string devKey = string.Empty;

    private bool mInitialized = false;

    public void InitAppsFlyerSDK()
    {
        if (mInitialized)
        {
            return;
        }
        mInitialized = true;

        AppsFlyer.setAppsFlyerKey(devKey);
        AppsFlyer.setAppID(Application.identifier);
        AppsFlyer.trackAppLaunch();
    }
}
