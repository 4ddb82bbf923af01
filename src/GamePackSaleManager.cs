using System;
using System.Collections.Generic;
using PelviRio;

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

    /// <summary>The offer running now, or null. When none runs (none shown yet, id -1, or the
    /// last one over), the next offer by id starts now, and listeners refresh the pack sale; an
    /// offer ends Duration hours after its start, or when bought (its tick turned negative).</summary>
    public GameDataPackSale GetCurrentPackSale()
    {
        DateTime now = UnbiasedTime.Instance.Now();
        int id = UserStatusManager.Instance.GetLastPackSaleId();
        GameDataPackSale sale = Find<GameDataPackSale>(PackSaleDic, id);
        long tick = UserStatusManager.Instance.GetLastPackSaleTick();
        if (sale != null && tick > 0 && new DateTime(tick).AddHours(sale.Duration) > now)
        {
            return sale;
        }
        GameDataPackSale next = null;
        foreach (GameDataPackSale record in PackSaleDic.Values)
        {
            if (record.Id > id && (next == null || record.Id < next.Id))
            {
                next = record;
            }
        }
        if (next != null)
        {
            UserStatusManager.Instance.SetLastPackSaleId(next.Id);
            UserStatusManager.Instance.SetLastPackSaleTick(now.Ticks);
            CitrusEventManager.instance.Raise(new UpdatePackSaleEvent());
        }
        return next;
    }
}
