using System.Collections.Generic;
using UnityEngine;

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
