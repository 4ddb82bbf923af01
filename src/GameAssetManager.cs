using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Loads the prefabs of the views and reports the asset bundles' download state; the game's data
/// ships in Resources, so nothing is downloaded.
/// </summary>
public class GameAssetManager : MonoBehaviour
{
    public enum BundleLoadingState
    {
        None,           // not started
        Downloading,
        Done,
    }

    BundleLoadingState mState = BundleLoadingState.None;

    static GameAssetManager sSelf;
    public static GameAssetManager Instance
    {
        get
        {
            if (sSelf == null)
            {
                var self = new GameObject("[GameAssetManager]");
                sSelf = self.AddComponent<GameAssetManager>();
                DontDestroyOnLoad(self);
            }
            return sSelf;
        }
    }

    /// <summary>
    /// A new copy of the prefab at path.
    /// </summary>
    public static GameObject LoadGameObject(string path)
    {
        return GameObject.Instantiate(Resources.Load<GameObject>(path));
    }

    /// <summary>
    /// A new copy of the prefab at path under "UI/", active or not as bActive says.
    /// </summary>
    public static GameObject LoadUIGameObject(string path, bool bActive)
    {
        GameObject obj = LoadGameObject("UI/" + path);
        obj.SetActive(bActive);
        return obj;
    }

    public void StartDownloading()
    {
        StartCoroutine(crDownload());
    }

    /// <summary>
    /// The game's data ships in Resources: there is no bundle to fetch, so the download ends on
    /// the frame after it starts.
    /// </summary>
    IEnumerator crDownload()
    {
        mState = BundleLoadingState.Downloading;
        yield return null;
        mState = BundleLoadingState.Done;
    }

    public BundleLoadingState GetBundleLoadingState()
    {
        return mState;
    }

    public bool IsDownloadEnd()
    {
        return mState == BundleLoadingState.Done;
    }

    /// <summary>
    /// The bundles' version and id, shown on the pause view. No bundle is fetched: the data ships
    /// in Resources with the build, so its version is the build's and it has no id of its own.
    /// </summary>
    public string GetBundleVersionAndId()
    {
        return Application.version;
    }
}
