/*
 * Keeps a count per shop item ID, saved under one tag. AddShopItem adds to a count and flags a
 * status update without saving. SetShopItems replaces the whole map from parallel key and value
 * lists.
 */
using System.Collections.Generic;
using PelviRio;

public class UserShop : UserData
{
    public static string SaveName = "UserShop";

    Dictionary<int, int> mUserShops = new Dictionary<int, int>();
    protected string mDicName = "mUserShops";

    public UserShop(int id)
        : base(id)
    {
    }

    public override void Read(ES2Reader reader)
    {
        if (TagExists(mDicName))
        {
            mUserShops = reader.ReadDictionary<int, int>(TagWithId(mDicName));
        }
    }

    public override void Write(ES2Writer writer)
    {
        writer.Write(mUserShops, TagWithId(mDicName));
    }

    public void AddShopItem(int id, int count)
    {
        // The count is added as given, so a negative count lowers the total.
        if (mUserShops.ContainsKey(id))
        {
            mUserShops[id] += count;
        }
        else
        {
            mUserShops.Add(id, count);
        }
        UserStatusManager.Instance.TryToSetUpdateTicks();
    }

    public void SetShopItems(List<object> keys, List<object> values)
    {
        // The map is cleared first, so mismatched list lengths leave it empty and only log a
        // warning. Each entry must be a boxed long to unbox.
        mUserShops.Clear();
        if (keys.Count == values.Count)
        {
            for (int i = 0; i < keys.Count; i++)
            {
                long key = (long)keys[i];
                long value = (long)values[i];
                mUserShops.Add((int)key, (int)value);
            }
        }
        else
        {
            GameDebug.LogWarning("Fetch datas error!");
        }
    }

    public int GetUserShopItemNumber(int id)
    {
        // Unknown IDs read as 0.
        if (mUserShops.ContainsKey(id))
        {
            return mUserShops[id];
        }
        return 0;
    }

    protected override string GetFileName()
    {
        return SaveName;
    }

    public Dictionary<int, int> UserShops
    {
        // Exposes the live map, not a copy.
        get { return mUserShops; }
    }
}
