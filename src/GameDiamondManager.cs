using System.Collections.Generic;

/// <summary>The coin products of the shop, from the "Diamond" table.</summary>
public class GameDiamondManager : GameDataManager
{
    public const string Schema = "Diamond";

    private static GameDiamondManager sSelf = null;

    private Dictionary<int, IDataWrapper> mDiamondDic;

    public static GameDiamondManager Instance
    {
        get
        {
            if (sSelf == null)
            {
                sSelf = new GameDiamondManager();
            }
            return sSelf;
        }
    }

    /// <summary>Number of coin products in the shop.</summary>
    public static int DiamondProductCount
    {
        get { return Instance.mDiamondDic.Count; }
    }

    protected GameDiamondManager()
    {
        mDiamondDic = LoadDic<GameDataDiamond>(Schema);
    }

    /// <summary>The product with that store id, or null.</summary>
    public GameDataDiamond GetDiamondDataByItemId(string itemId)
    {
        foreach (IDataWrapper record in mDiamondDic.Values)
        {
            GameDataDiamond diamond = record as GameDataDiamond;
            if (diamond.ItemId == itemId)
            {
                return diamond;
            }
        }
        return null;
    }
}
