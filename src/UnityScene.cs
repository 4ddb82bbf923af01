using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the scene mains. The scene main that wakes last is the current scene, reached from
/// anywhere through GetCurrentScene.
/// </summary>
public class UnityScene : MonoBehaviour
{
    public enum SceneType
    {
        GameInitLoading,    // the loading scene with the play button (GameInitLoading)
        GameMainMenu,       // the map (GameMenuMain)
        GamePuzzleMain,     // a level being played (GameMain)
    }

    static UnityScene smCurrentScene;

    /// <summary>
    /// Set by the scene; a scene that does not set it is the loading scene.
    /// </summary>
    public SceneType CurrentSceneType;

    /// <summary>
    /// Prefabs given to PoolManager when the game first loads.
    /// </summary>
    public List<GameObject> Pools = new List<GameObject>();

    /// <summary>
    /// Layer that holds the fader of a scene change.
    /// </summary>
    [SerializeField]
    Transform faderLayer;

    /// <summary>
    /// Sorting order of the scene's mask; a hilited object is drawn above it.
    /// </summary>
    const int MaskOrder = 100;

    /// <summary>
    /// The canvases that lift the hilited objects.
    /// </summary>
    readonly List<Canvas> mHilites = new List<Canvas>();

    public static UnityScene GetCurrentScene()
    {
        return smCurrentScene;
    }

    /// <summary>
    /// The current scene when it has the common popups, else null.
    /// </summary>
    public static UnitySceneWithCommonPopups GetCurrentSceneWithCommonPopups()
    {
        return smCurrentScene as UnitySceneWithCommonPopups;
    }

    /// <summary>
    /// A view from its pool, under the scene.
    /// </summary>
    protected T SpawnView<T>(string name) where T : Component
    {
        Transform view = PoolManager.Spawn(name, Vector3.zero, Quaternion.identity);
        view.SetParent(transform, false);
        return view.GetComponent<T>();
    }

    protected virtual void Awake()
    {
        smCurrentScene = this;
    }

    public Transform GetFaderLayer()
    {
        return faderLayer;
    }

    /// <summary>
    /// Brings obj above the scene's mask with a canvas of its own, index places above the mask.
    /// What the flags choose is not told by the callers.
    /// </summary>
    public void HiliteObject(GameObject obj, bool bFlag, int index, bool bFlag2 = true)
    {
        Canvas canvas = obj.AddComponent<Canvas>();
        canvas.overrideSorting = true;
        canvas.sortingOrder = MaskOrder + 1 + index;
        mHilites.Add(canvas);
    }

    /// <summary>
    /// Puts every object brought forward by HiliteObject back in its place.
    /// </summary>
    public void RemoveAllHilite()
    {
        foreach (Canvas canvas in mHilites)
        {
            Destroy(canvas);
        }
        mHilites.Clear();
    }
}
