using System;
using System.Collections;
using UnityEngine;
using PelviRio;

/// <summary>
/// Main of the map scene: the planets and worlds, the map's heads-up display and the popups
/// opened from them.
/// </summary>
public class GameMenuMain : UnitySceneWithCommonPopups
{
    static GameMenuMain mSelf;

    public static GameMenuMain Instance
    {
        get
        {
            if (mSelf == null)
            {
                mSelf = GameObject.FindObjectOfType<GameMenuMain>();
            }
            return mSelf;
        }
    }

    /// <summary>
    /// The planet index view.
    /// </summary>
    public GameObject PlanetIndex;

    public UIMapHud mapHud;

    /// <summary>
    /// Set while the player's icon moves on the map.
    /// </summary>
    [HideInInspector]
    public bool bLockScreen;

    /// <summary>
    /// Set when the claw machine was opened from its popup window.
    /// </summary>
    [HideInInspector]
    public bool bPressClawMachinePopup;

    /// <summary>
    /// Whether a player who has cleared clearedLevel must unlock the next world to go on.
    /// </summary>
    public bool NeedUnlockEnteringMap(int clearedLevel)
    {
        throw new NotImplementedException();
    }

    public void PlayTransitionCloud()
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Opens the world of planet index.
    /// </summary>
    public void ShowWorldWithIndex(int index)
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Opens the view for unlocking the world after level.
    /// </summary>
    public void ShowUnlockWorldView(int level)
    {
        throw new NotImplementedException();
    }

    public void ShowDiamondView(bool bFlag)
    {
        throw new NotImplementedException();
    }

    public void ShowGoldView()
    {
        throw new NotImplementedException();
    }

    public void ShowFeedback()
    {
        throw new NotImplementedException();
    }

    public void ShowFriendHelpView(UIFriendHelpView.FriendHelpMode mode, int index)
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Goes on with the map's sequence of windows once a window has closed.
    /// </summary>
    public IEnumerator crProcessWindowPostClose(bool bFlag)
    {
        throw new NotImplementedException();
    }
}
