/*
 * Holds the player's item counts as an ID-to-count map saved under one tag. A missing tag seeds
 * energy, coins and diamonds. AddItem and TryRemoveItem change counts, flag a status update and
 * report the change to both analytics trackers, with removals passing true as a last argument.
 * RefreshItems adds zero entries for catalog items the player does not yet own. Changes here stay
 * in memory until Save is called.
 */
using UnityEngine;
using PelviRio;
using System.Collections.Generic;

public class UserItem : UserData
{
    const int initialGold = 5000;
    const int initialDiamond = 25;
    const int initialStamina = 5;

    public Dictionary<int, int> UserItems = new Dictionary<int, int>();
    protected string mDicName = "UserItems";

    public static string SaveName = "UserItem";

    public UserItem(int id)
        : base(id)
    {
    }

    public override void Read(ES2Reader reader)
    {
        // With no stored dictionary the starting stock is written in. Its analytics events fire
        // during construction, because the base constructor calls Load.
        if (TagExists(mDicName))
        {
            UserItems = reader.ReadDictionary<int, int>(TagWithId(mDicName));
        }
        else
        {
            this.ResetItems();
        }
    }

    public override void Write(ES2Writer writer)
    {
        writer.Write(UserItems, TagWithId(mDicName));
    }

    private void ResetItems()
    {
        // Clearing first means the stock is seeded from zero, so the three AddItem calls leave
        // energy at 5, coins at 5000 and diamonds at 25.
        UserItems.Clear();

        this.AddItem((int)IDs.ENERGY, initialStamina, AnalysisConstant.ETrigger.ResetItems.ToString());
        this.AddItem((int)IDs.COIN, initialGold, AnalysisConstant.ETrigger.ResetItems.ToString());
        this.AddItem((int)IDs.DIAMOND, initialDiamond, AnalysisConstant.ETrigger.ResetItems.ToString());
    }

    public void RefreshItems()
    {
        // The catalog in GameItemManager is walked only after game data has loaded. Existing
        // counts are never changed; only missing IDs are filled with 0.
        if (GDEDataManagerEx.GotData())
        {
            // Add new data to userdata. 
            foreach (int itemId in GameItemManager.Instance.ItemDic.Keys)
            {
                if (!UserItems.ContainsKey(itemId))
                {
                    this.AddItem(itemId, 0, AnalysisConstant.ETrigger.RefreshItems.ToString());
                }
            }
        }
    }

    public void AddItem(int id, int count, string triggerEvent = null)
    {
        // No sign or bound is checked on count. For example, coins at 5000 plus 300 give 5300, and
        // the trackers receive 300 as the change and 5300 as the new total.
        if (UserItems.ContainsKey(id))
        {
            UserItems[id] += count;
        }
        else
        {
            UserItems.Add(id, count);
        }

        UserStatusManager.Instance.TryToSetUpdateTicks();

        // IDs outside these cases change the count but send no analytics event. Energy reports
        // only the amount added, not the total.
        switch (id)
        {
            case (int)IDs.COIN:
                UPTraceAnalysisManager.TrackCurrencyChange(triggerEvent, AnalysisConstant.ECoinType.Coin, count, UserItems[id]);
                AppsFlyerTrackerManager.TrackAFCurrencyChange(triggerEvent, AnalysisConstant.ECoinType.Coin, count, UserItems[id]);
                break;
            case (int)IDs.DIAMOND:
                UPTraceAnalysisManager.TrackCurrencyChange(triggerEvent, AnalysisConstant.ECoinType.Diamond, count, UserItems[id]);
                AppsFlyerTrackerManager.TrackAFCurrencyChange(triggerEvent, AnalysisConstant.ECoinType.Diamond, count, UserItems[id]);
                break;
            case (int)IDs.HEART:
            case (int)IDs.HAMMER:
			case (int)IDs.GOLDBAR:
			case (int)IDs.FIRE:
			case (int)IDs.TEMPERING_STONE:
			case (int)IDs.DICE:
            case (int)IDs.FORGE_BOX:
            case (int)IDs.ENERGY_BOTTLE:
                UPTraceAnalysisManager.TrackItemChange(triggerEvent, id, count, UserItems[id]);
                AppsFlyerTrackerManager.TrackAFItemChange(triggerEvent, id, count, UserItems[id]);
                break;
            case (int)IDs.ENERGY:
                UPTraceAnalysisManager.TrackEventGetLife(triggerEvent, count);
                AppsFlyerTrackerManager.TrackAFEventGetLife(triggerEvent, count);
                break;
        }
    }

    /// <summary>
    /// Overwrites or creates the count with no status flag and no analytics, unlike AddItem.
    /// </summary>
    public void SetItem(int id, int count)
    {
        if(UserItems.ContainsKey(id))
        {
            UserItems[id] = count;
        }
        else 
        {
            UserItems.Add(id, count);
        }
    }



    public bool TryRemoveItem(int id, int count, string triggerEvent = null)
    {
        // A missing ID counts as 0 here, so any positive request for it fails and nothing changes.
        if (HasEnoughItem(id, count))
        {
			int oldItemNumber = UserItems [id];
            UserItems[id] -= count;

			int newItemNumber = UserItems[id];
			// The hammer hook fires only on the step from exactly 1 to 0.
			if((int)IDs.HAMMER == id)
			{
				if(1 == oldItemNumber &&(0 == newItemNumber))
				{
					BIUtility.Instance.OutOfHammer();
				}
			}

            if ((int)IDs.DIAMOND == id)
            {
                // Fires when diamonds cross below the starting 25. For example, 30 minus 10 leaves
                // 20 and triggers it, while 20 minus 5 does not, because the count was already
                // below 25.
                if (oldItemNumber >= initialDiamond && newItemNumber < initialDiamond)
                {
                    BIUtility.Instance.OutOfCoins();
                }
            }

            UserStatusManager.Instance.TryToSetUpdateTicks();

            switch (id)
            {
                case (int)IDs.COIN:
                    UPTraceAnalysisManager.TrackCurrencyChange(triggerEvent, AnalysisConstant.ECoinType.Coin, count, UserItems[id], true);
                    AppsFlyerTrackerManager.TrackAFCurrencyChange(triggerEvent, AnalysisConstant.ECoinType.Coin, count, UserItems[id],true);
                    break;
                case (int)IDs.DIAMOND:
                    UPTraceAnalysisManager.TrackCurrencyChange(triggerEvent, AnalysisConstant.ECoinType.Diamond, count, UserItems[id], true);
                    AppsFlyerTrackerManager.TrackAFCurrencyChange(triggerEvent, AnalysisConstant.ECoinType.Diamond, count, UserItems[id], true);
                    break;
                case (int)IDs.HEART:
                case (int)IDs.HAMMER:
                case (int)IDs.GOLDBAR:
                case (int)IDs.FIRE:
                case (int)IDs.TEMPERING_STONE:
                case (int)IDs.DICE:
                case (int)IDs.FORGE_BOX:
                case (int)IDs.ENERGY_BOTTLE:
                    UPTraceAnalysisManager.TrackItemChange(triggerEvent, id, count, UserItems[id], true);
                    AppsFlyerTrackerManager.TrackAFItemChange(triggerEvent, id, count, UserItems[id], true);
                    break;
                case (int)IDs.ENERGY:
                    UPTraceAnalysisManager.TrackEventGetLife(triggerEvent, count, true);
                    AppsFlyerTrackerManager.TrackAFEventGetLife(triggerEvent, count, true);
                    break;
            }
            return true;
        }
        return false;
    }

    public bool HasEnoughItem(int id, int count)
    {
        // Missing IDs read as 0, so a requested count of 0 or less is always enough.
        return GetUserItemNumber(id) >= count;
    }

    public int GetUserItemNumber(int id)
    {
        if (UserItems.ContainsKey(id))
        {
            return UserItems[id];
        }
        return 0;
    }

    protected override string GetFileName()
    {
        return SaveName;
    }
}
