using System.Collections.Generic;

/// <summary>
/// The numbered value lists of the "Array" table. Ids the game reads: 1 the +5 moves costs
/// (EArrayDataType.PlusFiveCosts), 2 the levels after which the rating view shows, 3 the level
/// from which no-ads is offered, 4 the level from which pack sales show, 5 the level from which
/// Facebook connect is offered, 6 to 8 the welcome-back rewards (coins, hammers, lives, hours of
/// unlimited lives), 9 the last level of each planet of the map (GameLevelManager).
/// </summary>
public class GameArrayManager : GameDataManager
{
    public const string Schema = "Array";
    const int RatingLevelsId = 2;

    private static GameArrayManager sSelf = null;

    public Dictionary<int, IDataWrapper> ArrayDic;

    public static GameArrayManager Instance
    {
        get
        {
            if (sSelf == null)
            {
                sSelf = new GameArrayManager();
            }
            return sSelf;
        }
    }

    protected GameArrayManager()
    {
        ArrayDic = LoadDic<GameDataArray>(Schema);
    }

    /// <summary>Whether the rating view is due after clearing that level.</summary>
    public bool NeedRatingInLevel(int level)
    {
        return (ArrayDic[RatingLevelsId] as GameDataArray).Value.Contains(level);
    }

    /// <summary>The welcome-back reward of array rewardIndex: coins, hammers, lives, hours of unlimited lives.</summary>
    public List<int> GetWelcomeBackReward(int rewardIndex)
    {
        return (ArrayDic[rewardIndex] as GameDataArray).Value;
    }
}
