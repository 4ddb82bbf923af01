/*
 * main management for user data storage
 * this is the static class for user item
 * since item is different from what the game inform.
 */

using UnityEngine;
using System.Collections.Generic;
using PelviRio;

public class UserItemManager
{
    /// <summary>
    /// Item ids used as keys of the user's item counts; Type.GOLD below is this same value under
    /// another name.
    /// </summary>
    public const int goldId = 0;

    /// <summary>Item ids by name, as the purchase reports ask for them.</summary>
    public static class Type
    {
        public const int GOLD = goldId;
    }

    public const int diamondId = 1;
    public const int loveId = 2;//unused
    public const int magicId = 3;
    public const int staminaId = 4;
	public const int skinCoinId = 5;//unused

    public const int crystalId = 601;
    public const int hammerId = 401;
    
    public const int preItem1 = 501;
    public const int preItem2 = 502;
    public const int preItem3 = 503;

    public const int infiniteId = 1001;
    public const int battleItem2 = 402;
    public const int battleItem3 = 403;

    
	/// <summary>
	/// Created on first use of Instance; nothing in this class clears it, so the same store serves
	/// every later call.
	/// </summary>
	private static UserItemManager sSelf = null;

    /// <summary>
    /// Counts for the user who was current when Init ran; every public method checks it for null
    /// and then logs, returns a default or does nothing.
    /// </summary>
    private UserItem Items;

    //used for IAP / Purchase / Giving away item event
    public string itemTriggerEvent;

    public static UserItemManager Instance
    {
        get
        {
            if(sSelf == null)
            {
                // Init runs right after construction, so Items is bound to UserStatusManager's
                // current user at the moment of first access.
                sSelf = new UserItemManager();
                sSelf.Init();
            }
            return sSelf;
        }
    }

    protected void Init()
    {
        Items = new UserItem(UserStatusManager.Instance.GetCurrentUser());
    }

    public void ForceRefresh()
    {
        if (Items != null)
        {
            Items.RefreshItems();
        }
    }

    //save all items to file
    public void SaveData()
    {
        if(Items != null)
        {
            Items.Save();
        }
    }

    //item counter
    public int GetCount(int id)
    {
        // A null store yields 0 with a warning, the same answer as for an item the user does not
        // have.
        if (Items != null)
        {
            return Items.GetUserItemNumber(id);
        }
        GameDebug.LogWarning(string.Format("GetCount id : {0}, but Item is null", id));
        return 0;
    }

    //Check whether user has enough items
    public bool HasEnoughItem(int id, int count)
    {
        if (Items != null)
        {
            return Items.HasEnoughItem(id, count);
        }
        GameDebug.LogError(string.Format("HasEnoughItem id : {0} count : {1}, but Item is null", id, count));
        return false;
    }

    /// <summary>
    /// True only if every id has a count above zero; an empty list gives true, and a null store
    /// gives false.
    /// </summary>
    public bool HasAllItems(List<int> ids)
    {
        if (Items != null)
        {
            foreach (int i in ids)
            {
                if (Items.GetUserItemNumber(i) <= 0)
                {
                    return false;
                }
            }
            return true;
        }
        GameDebug.LogError(string.Format("HasAllItems func Item is null"));
        return false;
    }

    //get all items for calulation in mod manager
    public Dictionary<int, int> GetCurrentUserItems()
    {
        if (Items != null)
        {
            return Items.UserItems;
        }
        return new Dictionary<int, int>();
    }

    /// <summary>
    /// Copies server counts given as numeric strings into the store, and int.Parse throws on any
    /// non-numeric key or value. Stamina (id 4) is skipped unless bSyncStamina is set. Example:
    /// store {0:5, 1:3, 4:2}, dict {"1":"7","4":"9"}, bSyncStamina false: item 1 becomes 7, item 4
    /// stays 2 because its key is present even though it was skipped, and item 0 becomes 0 in the
    /// reset pass below.
    /// </summary>
    public void SetCurrentUserItems(Dictionary<string,string> dict, bool bSyncStamina = false)
    {
        foreach (System.Collections.Generic.KeyValuePair<string, string> pair in dict)
        {
            int key   = int.Parse(pair.Key);
            int value = int.Parse(pair.Value);

            if (!bSyncStamina && key == UserItemManager.staminaId)
            {
                continue;
            }

            if (Items != null && Items.UserItems != null)
            {
                if (Items.UserItems.ContainsKey(key))
                {
                    Items.UserItems[key] = value;
                }
                else
                {
                    Items.UserItems.Add(key, value);
                }
            }
        }

        //reset remaining items
        List<int> cleanKeys = new List<int>();
        // Keys are gathered first and zeroed afterwards so the dictionary is not changed while it
        // is being enumerated; leftover entries are set to 0, not removed.
        if (Items != null && Items.UserItems != null)
        {
            foreach (System.Collections.Generic.KeyValuePair<int, int> pair in Items.UserItems)
            {
                int key = pair.Key;

                if (!dict.ContainsKey(key.ToString()))
                {
                    cleanKeys.Add(key);
                }
            }

            for (int i = 0; i < cleanKeys.Count; i++)
            {
                Items.UserItems[cleanKeys[i]] = 0;
            }
        }
    }

    //add item with condition (lock)
    public void AddItem(int id, int count, string trigger = null)
    {
        // Falls back to itemTriggerEvent when no trigger is given, and saves right away after the
        // change.
        if(Items != null)
        {
            Items.AddItem(id, count, trigger != null ? trigger : itemTriggerEvent);
            Items.Save(); //save soon after value modification
        }
    }

    //add item with limit number
    public void AddItemWithLimit(int id, int count, int limit)
    {
        // Adds at most enough to reach limit. Example: holding 3 and adding 4 with limit 5 gives 7
        // > 5, so num = 2 and the count ends at 5; holding 6 with limit 5 gives num = -1, which is
        // clamped to 0. A negative count is also clamped to 0, so this never lowers a count,
        // though AddItem and its save still run.
        int current = GetCount(id);
        int num = current + count <= limit ? count : limit - current;
        if (num < 0) num = 0;
        AddItem(id, num);
    }

    //remove items with condition (lock)
    public bool TryRemoveItem(int id, int count, string triggerEvent = null)
    {
        // Saves only when the store reports a removal; removing diamonds also adds count to the
        // total coins figure kept by UserStatusManager.
        if(Items != null)
        {
            bool bRemoved = Items.TryRemoveItem(id, count, triggerEvent);
            if(bRemoved)
            {
                if(id == UserItemManager.diamondId)
                {
                    UserStatusManager.Instance.SetTotalCoins(UserStatusManager.Instance.GetTotalCoins() + count);
                }

                Items.Save(); //save soon after value modification
            }
            return bRemoved;
        }
        return false;
    }

    //lives will not exceed max limit
    public bool TryToAddStamina(int count)
    {
        // The stamina item id comes from the StaminaTicksUTC status type, and its cap comes from
        // the StaminaLimit game value.
        return TryToAddValue(count, UserStatus.StatusType.StaminaTicksUTC, GameValueManager.ValueID.StaminaLimit);
    }

    public bool TryToAddMagic(int count)
    {
        return false;
    }

    /// <summary>
    /// Returns false only when the status type maps to no item (a negative id); otherwise it
    /// returns true, even if the cap let nothing be added.
    /// </summary>
    public bool TryToAddValue(int count, UserStatus.StatusType type, GameValueManager.ValueID limiteID)
    {
        int itemId = UserStatusManager.Instance.GetItemIDByType(type);
        
        if (itemId < 0)
        {
            return false;
        }
        
        int max = GameValueManager.Instance.GetValue((int)limiteID).Value;
        
        AddItemWithLimit(itemId, count, max);

        return true;
    }

    //set all items, replace the content.
    public void SetAllItems(List<object> keys, List<object> values)
    {
        // Each key and value must be a boxed long, since each is unboxed as long before the cast
        // to int. Lists of different length set nothing and log a warning. Items whose ids are not
        // in keys are not touched by this loop.
        if (Items != null)
        {
            if (keys.Count == values.Count)
            {
                for (int i = 0; i < keys.Count; i++)
                {
                    Items.SetItem((int)(long)keys[i], (int)(long)values[i]);
                }
            }
            else
            {
                GameDebug.LogWarning("Fetch Items datas error!");
            }
        }
        else
        {
            GameDebug.LogWarning("Items is null");
        }
    }

    //pet related methods
    public bool HasAllyPiece(int petId, int pieceIndex)
    {
        GameDataCharacterAlly ally = GameSkillManager.Instance.LoadAlly(petId);
        // Only the upper bound of pieceIndex is checked, so the caller must pass a value that is
        // not negative; a piece counts as owned at one or more.
        if(ally != null && pieceIndex < ally.PieceId.Count && HasEnoughItem(ally.PieceId[pieceIndex], 1))
        {
            return true;
        }
        return false;
    }

    public bool HasAllAllyPieces(int petId)
    {
        GameDataCharacterAlly ally = GameSkillManager.Instance.LoadAlly(petId);
        if(ally == null)
        {
            return false;
        }
        // An ally with no piece ids never enters this loop and counts as complete.
        for(int i = 0; i < ally.PieceId.Count; i++)
        {
            if(!HasAllyPiece(petId, i))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Returns the sell value owed for items that are not kept, and sets typeId to the kind of
    /// exchange. Ordinary items are added with typeId 0 and return 0. A fragment or coupon whose
    /// ally (item.Value) is already available adds nothing, sets typeId to item.Type - 5 and
    /// returns SellValue * count.
    /// </summary>
    public int TryToExchangeOrAdd(int itemId, int count, out int typeId)
    {
        int result = 0;
        GameDataItem item = GameItemManager.Instance.GetItem(itemId);
        if (item.Type != (int)GameDataItem.ItemType.ThemeFragment && item.Type != (int)GameDataItem.ItemType.AllyCoupon)
        {
            typeId = 0;
            Instance.AddItem(itemId, count);
            return result;
        }

        int charID = item.Value;
        if (GameSkillManager.Instance.AllyAvailable(charID))
        {
            typeId = item.Type - 5;
            return item.SellValue * count;
        }

        int limit = GameValueManager.Instance.GetValue((int)GameValueManager.ValueID.CouponLimit).Value;
        // A coupon is added and the new-skin flag set; then every coupon held under ally.CouponId
        // is removed and paid out at that coupon's sell value, with typeId 2.
        if (item.Type == (int)GameDataItem.ItemType.AllyCoupon)
        {
            Instance.AddItem(itemId, count);
            UserStatusManager.Instance.SetHaveNewSkin(1);
            GameDataCharacterAlly ally = GameSkillManager.Instance.LoadAlly(charID);
            GameDataItem couponAlly = GameItemManager.Instance.GetItem(ally.CouponId);

            typeId = 2;
            int m = Instance.GetCount(ally.CouponId);
            Instance.TryRemoveItem(ally.CouponId, m, AnalysisConstant.ETrigger.AllCoupons.ToString());

            CitrusEventManager.instance.Raise<SkinCollectEvent>(new SkinCollectEvent(charID));

            return m * couponAlly.SellValue;
        }
        else if (item.Type == (int)GameDataItem.ItemType.ThemeFragment && Instance.GetCount(itemId) + count >= limit)
        {
            // Fragments that reach the limit fill up to it and pay out the rest. Example: limit
            // 10, holding 8, adding 5: l = 3 and r = 2, so 2 are added and 3 * SellValue is
            // returned with typeId 3. When r is 0 or less, nothing is added and no event is
            // raised.
            typeId = 3;
            int a = Instance.GetCount(itemId);
            int l = (a + count) - limit;

            int r = (limit - a);
            if (r > 0)
            {
                Instance.AddItem(itemId, (limit - a));
                CitrusEventManager.instance.Raise<SkinCollectEvent>(new SkinCollectEvent(charID));
            }
            return item.SellValue * l;
        }
        // Fragments still below the limit are all added and raise the collect event, returning 0
        // with typeId 0.
        typeId = 0;
        Instance.AddItem(itemId, count);
        CitrusEventManager.instance.Raise<SkinCollectEvent>(new SkinCollectEvent(charID));
        return result;
    }

    /// <summary>
    /// Add reward id based on its official ID
    /// </summary>
    /// <param name="reward"></param>
    public void AddReward(MyReward reward)
    {
        // Coins map to diamondId, and unlimited lives pass value * 60 to AddUnlimited; any other
        // gift type is ignored.
        if (reward.type == GiftType.Coins)
        {
            Instance.AddItem(UserItemManager.diamondId, reward.value);
        }
        else if(reward.type== GiftType.Hammers)
        {
            Instance.AddItem(UserItemManager.hammerId, reward.value);
        }
        else if(reward.type == GiftType.Lives)
        {
            Instance.AddItem(UserItemManager.staminaId, reward.value);
        }
        else if(reward.type == GiftType.UnlimitedLive)
        {
            UserStatusManager.Instance.AddUnlimited(reward.value * 60);
        }
    }

    /// <summary>
    /// Maps the diamond, hammer, stamina and infinite ids to 0 through 3; any other id also returns
    /// 0, the same as diamonds.
    /// </summary>
    public static int ChangeRewardIdToIndex(int rewardId)
    {
        if (rewardId == diamondId)
        {
            return 0;
        }
        else if (rewardId == hammerId)
        {
            return 1;
        }
        else if (rewardId == staminaId)
        {
            return 2;
        }
        else if (rewardId == infiniteId)
        {
            return 3;
        }

        return 0;
    }

}
