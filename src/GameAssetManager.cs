using System;
using UnityEngine;

/// <summary>
/// Downloads the asset bundles at the first start and loads the prefabs of the views.
/// </summary>
public class GameAssetManager : MonoBehaviour
{
    public enum BundleLoadingState
    {
        Done,
    }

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
        throw new NotImplementedException();
    }

    public BundleLoadingState GetBundleLoadingState()
    {
        throw new NotImplementedException();
    }

    public bool IsDownloadEnd()
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// The bundles' version and id, shown on the pause view.
    /// </summary>
    public string GetBundleVersionAndId()
    {
        throw new NotImplementedException();
    }
}
