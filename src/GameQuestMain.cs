using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Main of the quest scene.
/// </summary>
public class GameQuestMain : UnityScene
{
    static GameQuestMain mSelf;

    public static GameQuestMain Instance
    {
        get
        {
            if (mSelf == null)
            {
                mSelf = GameObject.FindObjectOfType<GameQuestMain>();
            }
            return mSelf;
        }
    }

    /// <summary>
    /// The player's current quests.
    /// </summary>
    public List<Quest> Quests = new List<Quest>();

    /// <summary>
    /// Shows q in the quest detail.
    /// </summary>
    public void SetQuestDetail(Quest q)
    {
        throw new NotImplementedException();
    }

    public void SubmitQuest(Quest q)
    {
        throw new NotImplementedException();
    }

    public void GiveUpQuest(Quest q)
    {
        throw new NotImplementedException();
    }
}
