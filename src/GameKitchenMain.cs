using System;
using UnityEngine;

/// <summary>
/// Main of the kitchen scene.
/// </summary>
public class GameKitchenMain : UnityScene
{
    static GameKitchenMain mSelf;

    public static GameKitchenMain Instance
    {
        get
        {
            if (mSelf == null)
            {
                mSelf = GameObject.FindObjectOfType<GameKitchenMain>();
            }
            return mSelf;
        }
    }

    /// <summary>
    /// Shows desc, a recipe's help, at anchor.
    /// </summary>
    public void ShowRecipeHelp(Transform anchor, string desc)
    {
        throw new NotImplementedException();
    }
}
