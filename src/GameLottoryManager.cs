using System;
using System.Collections.Generic;

/// <summary>The claw machine's results, from the "Lottory" table (Ids from 0), and its draws.</summary>
public class GameLottoryManager : GameDataManager
{
    public const string Schema = "Lottory";

    /// <summary>A draw paid with coins, or a free one after an ad.</summary>
    public enum LottoryType
    {
        Paid,
        Free,
    }

    private static GameLottoryManager sSelf = null;

    public Dictionary<int, IDataWrapper> LottoryDic;

    public static GameLottoryManager Instance
    {
        get
        {
            if (sSelf == null)
            {
                sSelf = new GameLottoryManager();
            }
            return sSelf;
        }
    }

    protected GameLottoryManager()
    {
        LottoryDic = LoadDic<GameDataLottory>(Schema);
    }

    /// <summary>Draws a result of that type.</summary>
    public GameDataLottory StartLottory(LottoryType type, bool bRecord)
    {
        throw new NotImplementedException();
    }

    /// <summary>Free (ad) draws left today.</summary>
    public static int ClawMachineLeft()
    {
        throw new NotImplementedException();
    }

    /// <summary>When the next free draw is available.</summary>
    public static DateTime NextClawMachineSeconds()
    {
        throw new NotImplementedException();
    }
}
