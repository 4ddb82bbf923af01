using System;
using UnityEngine;

/// <summary>
/// The transition into the puzzle scene, shown on the current scene's fader layer.
/// </summary>
public class UILoadLevelManager : MonoBehaviour
{
    /// <summary>
    /// Shows the transition on faderLayer and loads the level to play (the last visited level).
    /// </summary>
    public static void LoadLevle(Transform faderLayer, bool b)
    {
        throw new NotImplementedException();
    }
}
