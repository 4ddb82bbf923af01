using System.Collections.Generic;
using UnityEngine;
using PelviRio;

/// <summary>
/// Main of the mail scene.
/// </summary>
public class GameMailMain : UnityScene
{
    static GameMailMain mSelf;

    List<string> mSelectedFriends = new List<string>();

    public static GameMailMain Instance
    {
        get
        {
            if (mSelf == null)
            {
                mSelf = GameObject.FindObjectOfType<GameMailMain>();
            }
            return mSelf;
        }
    }

    void OnEnable()
    {
        CitrusEventManager.instance.AddListener<ShowMessageEvent>(OnShowMessageEvent);
    }

    void OnDisable()
    {
        CitrusEventManager.instance.RemoveListener<ShowMessageEvent>(OnShowMessageEvent);
    }

    /// <summary>
    /// A mail's refusal (lives full, the day's lives received) in the common popup, under the scene.
    /// </summary>
    void OnShowMessageEvent(ShowMessageEvent e)
    {
        SpawnView<UICommonPopup>("CommonPopUpView").ShowText(e.message, e.extra);
    }

    /// <summary>
    /// Adds the friend udid to the picked friends (bSelected) or removes it.
    /// </summary>
    public void ChangeSelectFriend(string udid, bool bSelected)
    {
        if (bSelected)
        {
            mSelectedFriends.Add(udid);
        }
        else
        {
            mSelectedFriends.Remove(udid);
        }
    }
}
