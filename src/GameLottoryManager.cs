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

    /// <summary>Draws a result of that type, each as likely; bRecord logs the draw.</summary>
    public GameDataLottory StartLottory(LottoryType type, bool bRecord)
    {
        List<GameDataLottory> results = new List<GameDataLottory>();
        foreach (IDataWrapper record in LottoryDic.Values)
        {
            GameDataLottory data = record as GameDataLottory;
            if (data.LottoryType == type.ToString())
            {
                results.Add(data);
            }
        }
        GameDataLottory result = results[UnityEngine.Random.Range(0, results.Count)];
        if (bRecord)
        {
            GameDebug.Log("claw machine " + type + " draw: result " + result.Id);
        }
        return result;
    }

    /// <summary>Free (ad) draws left today.</summary>
    public static int ClawMachineLeft()
    {
        return GameValueManager.Instance.GetValue((int)GameValueManager.GameValue.clawMachineFreeTimes).Value - UserStatusManager.Instance.GetFreeClawCount();
    }

    /// <summary>When the next free draw is available: the set minutes after the last one.</summary>
    public static DateTime NextClawMachineSeconds()
    {
        int minutes = GameValueManager.Instance.GetValue((int)GameValueManager.GameValue.clawMachineFreeMinutes).Value;
        return new DateTime(UserStatusManager.Instance.GetClawMachineTicks()).AddMinutes(minutes);
    }
}
