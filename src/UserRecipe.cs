/*
 * Keeps a level per recipe ID, where 0 means locked and Unlock sets 1. The set of IDs is matched
 * against the recipe table from GameFoodManager.
 */
using System.Collections.Generic;
using PelviRio;

public class UserRecipe : UserData
{
    public static string SaveName = "UserRecipe";

    Dictionary<int, GameDataManager.IDataWrapper> recipeDic = new Dictionary<int, GameDataManager.IDataWrapper>();

    protected Dictionary<int, int> mRecipeLevels = new Dictionary<int, int>();

    protected string mRecipeLevelName = "RecipeLevels";

    public UserRecipe(int id)
        : base(id)
    {
    }

    public override void Read(ES2Reader reader)
    {
        if (this.TagExists(mRecipeLevelName))
        {
            mRecipeLevels = reader.ReadDictionary<int, int>(TagWithId(mRecipeLevelName));

            // If the stored map's size differs from the table's, every level goes back to 0 and
            // earlier unlocks are lost.
            recipeDic = GameFoodManager.Instance.RecipeDic;
            if (mRecipeLevels.Count != recipeDic.Count)
            {
                ResetLevels();
            }
        }
        else
        {
            recipeDic = GameFoodManager.Instance.RecipeDic;
            ResetLevels();
        }
    }

    public override void Write(ES2Writer writer)
    {
        writer.Write(this.RecipeLevels, TagWithId(mRecipeLevelName));
    }

    protected override string GetFileName()
    {
        return SaveName;
    }

    public void Unlock(int id)
    {
        // The indexer creates the entry if the ID is absent, and the file is saved at once.
        mRecipeLevels[id] = 1;
        Save();
        UserStatusManager.Instance.TryToSetUpdateTicks();
    }

    public bool IsLocked(int id)
    {
        // An ID not in the map throws KeyNotFoundException.
        return mRecipeLevels[id] == 0;
    }

    protected void ResetLevels()
    {
        mRecipeLevels.Clear();
        // recipeDic is assigned only in Read, so this uses the table captured there.
        foreach (int id in recipeDic.Keys)
        {
            mRecipeLevels.Add(id, 0);
        }
    }

    public void SetRecipeLevels(List<object> keys, List<object> values)
    {
        // The map is cleared first, so mismatched key and value counts leave no levels and log a
        // warning. Keys and values must be boxed longs to unbox.
        mRecipeLevels.Clear();
        if (keys.Count == values.Count)
        {
            for (int i = 0; i < keys.Count; i++)
            {
                long key = (long)keys[i];
                long value = (long)values[i];
                mRecipeLevels.Add((int)key, (int)value);
            }
        }
        else
        {
            GameDebug.LogWarning("Fetch datas error!");
        }
    }

    public List<int> GetRecipeLevlesValues()
    {
        List<int> list = new List<int>();
        // Values come out in dictionary enumeration order, without their IDs.
        foreach (int level in mRecipeLevels.Values)
        {
            list.Add(level);
        }
        return list;
    }

    public Dictionary<int, int> RecipeLevels
    {
        get { return mRecipeLevels; }
    }
}
