using System;
using System.Collections.Generic;

/// <summary>The pack sale offers, from the "PackSale" table.</summary>
public class GamePackSaleManager : GameDataManager
{
    public const string Schema = "PackSale";

    private static GamePackSaleManager sSelf = null;

    public Dictionary<int, IDataWrapper> PackSaleDic;

    public static GamePackSaleManager Instance
    {
        get
        {
            if (sSelf == null)
            {
                sSelf = new GamePackSaleManager();
            }
            return sSelf;
        }
    }

    protected GamePackSaleManager()
    {
        PackSaleDic = LoadDic<GameDataPackSale>(Schema);
    }

    /// <summary>Whether the player may be offered a pack sale now: from the level in array 4 on,
    /// as the loading scene starts the pack sale button.</summary>
    public static bool CanHavePack()
    {
        return UserStatusManager.Instance.GetClearedLevel() >= (GameArrayManager.Instance.ArrayDic[4] as GameDataArray).Value[0];
    }

    /// <summary>The offer running now, or null.</summary>
    public GameDataPackSale GetCurrentPackSale()
    {
        throw new NotImplementedException();
    }
}
