using System.Collections.Generic;

/// <summary>The reward tiers of the seasonal event, from the "Event" table (Ids from 0, in order).</summary>
public class GameEventManager : GameDataManager
{
    public const string Schema = "Event";

    private static GameEventManager sSelf = null;

    private Dictionary<int, IDataWrapper> mEventDic;

    public static GameEventManager Instance
    {
        get
        {
            if (sSelf == null)
            {
                sSelf = new GameEventManager();
            }
            return sSelf;
        }
    }

    protected GameEventManager()
    {
        mEventDic = LoadDic<GameDataEvent>(Schema);
    }

    /// <summary>The tier at that index, or null.</summary>
    public GameDataEvent GetEventData(int index)
    {
        return Find<GameDataEvent>(mEventDic, index);
    }

    public int GetTotalRewardCount()
    {
        return mEventDic.Count;
    }

    /// <summary>How many tiers that many sunflowers reach (the index of the next tier).</summary>
    public int GetRewardLevel(int totalProgress)
    {
        int level = 0;
        foreach (IDataWrapper record in mEventDic.Values)
        {
            if ((record as GameDataEvent).Flower <= totalProgress)
            {
                ++level;
            }
        }
        return level;
    }
}
