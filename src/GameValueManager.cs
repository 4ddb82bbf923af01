using System.Collections.Generic;

/// <summary>
/// The numbered settings of the "Value" table. Ids the game reads: 3 minutes for a life to come
/// back, 11 the most lives, 34 lives a level costs, 36 the coin price of a life, 49 and 60 the
/// normal and discounted price of +5 moves, 50 the Facebook connect reward, 114 the level from
/// which the chick event opens, 12 the tutorial's levels (GameLevelManager), and the ids of the
/// enums below.
/// </summary>
public class GameValueManager : GameDataManager
{
    public const string Schema = "Value";

    /// <summary>
    /// Value ids. player_max_heart is the lives limit (11); no caller fixes the others, so the
    /// data file uses these: the price of a claw draw, the free (ad) draws a day and the minutes
    /// between them.
    /// </summary>
    public enum GameValue
    {
        player_max_heart = 11,
        facebook_receive_heart_limit = 40,
        clawMachineOnePrice = 70,
        clawMachineFreeTimes = 71,
        clawMachineFreeMinutes = 72,
    }

    /// <summary>Value ids of limits: StaminaLimit is the lives limit (11); CouponLimit is the data file's choice.</summary>
    public enum ValueID
    {
        StaminaLimit = 11,
        CouponLimit = 80,
    }

    private static GameValueManager sSelf = null;

    private Dictionary<int, IDataWrapper> mValueDic;

    public static GameValueManager Instance
    {
        get
        {
            if (sSelf == null)
            {
                sSelf = new GameValueManager();
            }
            return sSelf;
        }
    }

    protected GameValueManager()
    {
        mValueDic = LoadDic<GameDataValue>(Schema);
    }

    /// <summary>The setting with that id; throws when the data lacks it.</summary>
    public GameDataValue GetValue(int id)
    {
        GameDataValue value = Find<GameDataValue>(mValueDic, id);
        if (value == null)
        {
            throw new KeyNotFoundException("No game value with id " + id);
        }
        return value;
    }
}
