using System.Collections.Generic;

/// <summary>The login bonus of each day of the week, from the "LoginBonus" table (Ids 0 to 6).</summary>
public class GameLoginBonusManager : GameDataManager
{
    public const string Schema = "LoginBonus";

    private static GameLoginBonusManager sSelf = null;

    public Dictionary<int, IDataWrapper> BonusDic;

    public static GameLoginBonusManager Instance
    {
        get
        {
            if (sSelf == null)
            {
                sSelf = new GameLoginBonusManager();
            }
            return sSelf;
        }
    }

    protected GameLoginBonusManager()
    {
        BonusDic = LoadDic<GameDataLoginBonus>(Schema);
    }
}
