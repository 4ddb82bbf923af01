using System.Collections.Generic;

/// <summary>The slots of the spin wheel, from the "TurnTable" table.</summary>
public class GameTurnTableManager : GameDataManager
{
    public const string Schema = "TurnTable";

    public enum SpinMode
    {
        Ads,
    }

    private static GameTurnTableManager sSelf = null;

    private Dictionary<int, IDataWrapper> mTurnTableDic;

    public static GameTurnTableManager Instance
    {
        get
        {
            if (sSelf == null)
            {
                sSelf = new GameTurnTableManager();
            }
            return sSelf;
        }
    }

    protected GameTurnTableManager()
    {
        mTurnTableDic = LoadDic<GameDataTurnTable>(Schema);
    }

    /// <summary>Draws the slot a spin of that mode stops on; the only mode, Ads, has every slot
    /// as likely.</summary>
    public GameDataTurnTable findReward(SpinMode mode)
    {
        List<IDataWrapper> slots = new List<IDataWrapper>(mTurnTableDic.Values);
        return slots[UnityEngine.Random.Range(0, slots.Count)] as GameDataTurnTable;
    }
}
