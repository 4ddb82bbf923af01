/*
 * Tracks seven kitchen slots in two parallel seven-entry lists, plus a map of finished food
 * counts. The recipe list holds a recipe ID per slot, with -1 for an empty slot; the start list
 * holds a cooking start in ticks, with DateTime.MinValue.Ticks for an idle slot. Recipes enter the
 * first free unlocked slot, and cooking starts only on a filled, idle slot. Ending a slot empties
 * it, packs the remaining recipes to the front and tries to start slot 0. The ready-food,
 * recipe-adding and cooking methods save at once and flag a status update; the Set methods do not
 * save.
 */
using System.Collections.Generic;
using PelviRio;
using System;

public class UserKitchen : UserData
{
    protected List<long> mCookingBegins = new List<long>();
    protected List<int> mRecipeIds = new List<int>();
    protected Dictionary<int, int> mReadyFood = new Dictionary<int, int>();

    protected string mCookingBeginName = "CookingBegin";
    protected string mRecipeName = "Recipe";
    protected string mReadyFoodName = "ReadyFood";

    public static string SaveName = "UserKitchen";

    public UserKitchen(int uid)
    {
        // Repeats the base constructor's Reset, Load, Save order, here through the parameterless
        // base constructor.
        mUserId = uid;

        this.Reset();
        this.Load();
        this.Save();
    }

    public override void Reset()
    {
        base.Reset();

        ResetCookingBegins();
        ResetCurrentRecipes();
        ResetReadyFood();
    }

    public override void Read(ES2Reader reader)
    {
        if (this.TagExists(mCookingBeginName))
        {
            mCookingBegins = reader.ReadList<long>(TagWithId(mCookingBeginName));
            // A stored list of any other length is discarded, so later code can index slots 0 to 6
            // directly.
            if (mCookingBegins.Count != 7)
            {
                this.ResetCookingBegins();
            }
        }
        else
        {
            this.ResetCookingBegins();
        }

        if (this.TagExists(mRecipeName))
        {
            mRecipeIds = reader.ReadList<int>(TagWithId(mRecipeName));
            if (mRecipeIds.Count != 7)
            {
                this.ResetCurrentRecipes();
            }
        }
        else
        {
            this.ResetCurrentRecipes();
        }

        // With no stored map, the one cleared by Reset stays in place.
        if (this.TagExists(mReadyFoodName))
        {
            mReadyFood = reader.ReadDictionary<int, int>(TagWithId(mReadyFoodName));
        }
    }

    public override void Write(ES2Writer writer)
    {
        writer.Write(mCookingBegins, TagWithId(mCookingBeginName));
        writer.Write(mRecipeIds, TagWithId(mRecipeName));
        writer.Write(mReadyFood, TagWithId(mReadyFoodName));
    }

    private void ResetCookingBegins()
    {
        mCookingBegins.Clear();
        for (int i = 0; i < 7; i++)
        {
            mCookingBegins.Add(DateTime.MinValue.Ticks);
        }
    }

    private void ResetCurrentRecipes(List<GameDataFoodRecipe> recipes = null)
    {
        mRecipeIds.Clear();

        for (int i = 0; i < 7; i++)
        {
            mRecipeIds.Add(-1);
        }
    }

    public void RefreshRecipes()
    {
		//store any recipes that are still assigned
		List<int> cookingRecipeIds = new List<int>();
		for(int i = 0; i < mRecipeIds.Count; i++)
		{
            // For example, [3,-1,5,-1,-1,-1,-1] keeps 3 and 5, and the reset and refill below give
            // [3,5,-1,-1,-1,-1,-1].
            if(mRecipeIds[i] != -1)
            {
                cookingRecipeIds.Add(mRecipeIds[i]);
			}
		}

        //Ensure Reset --> this way there aren't empty recipes floating around in the middle of the recipe sequence
        ResetCurrentRecipes();

        //Reassign the kept recipes from the front
        for (int k = 0; k < cookingRecipeIds.Count; k++ )
        {
           mRecipeIds[k] = cookingRecipeIds[k];
        }
    }

    protected override string GetFileName()
    {
        return SaveName;
    }

    public void AddReadyFood(int id, int count)
    {
        if (mReadyFood.ContainsKey(id))
        {
            mReadyFood[id] += count;
        }
        else
        {
            mReadyFood.Add(id, count);
        }
        this.Save();
        UserStatusManager.Instance.TryToSetUpdateTicks();
    }

    public bool TryToDecReadyFood(int id, int count)
    {
        // A missing ID or too small a count fails with no change. Reaching exactly 0 removes the
        // key, so ReadyFood lists only food on hand.
        if (mReadyFood.ContainsKey(id) && mReadyFood[id] >= count)
        {
            mReadyFood[id] -= count;
            if (mReadyFood[id] == 0)
            {
                mReadyFood.Remove(id);
            }
            else if (mReadyFood[id] < 0)
            {
                GameDebug.LogError("Don't cheating!!!");
            }
            this.Save();
            UserStatusManager.Instance.TryToSetUpdateTicks();

            return true;
        }
        return false;
    }

    public void ResetReadyFood()
    {
        mReadyFood.Clear();
    }

    /// <summary>
    /// Adds the recipe ids. 
    /// </summary>
    /// <returns><c>true</c>, if recipe ids was added, <c>false</c> otherwise.</returns>
    /// <param name="recipeId"></param>
    public bool TryToAddRecipeIds(int recipeId)
    {
        // Return true if recipe can be added. 
        for (int i = 0; i < mRecipeIds.Count; i++)
        {
            // Fills the lowest empty slot no higher than the unlock index. With unlock index 2 and
            // slots [4,-1,-1,...], the recipe goes to slot 1; with [4,6,8,-1,...] the call fails.
            if (mRecipeIds[i] == -1 && i <= UserStatusManager.Instance.GetKitchenUnlockIndex())
            {
                mRecipeIds[i] = recipeId;
                this.Save();
                UserStatusManager.Instance.TryToSetUpdateTicks();
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Tries to start cooking. 
    /// </summary>
    /// <returns><c>true</c>, if to start cooking was tryed, <c>false</c> otherwise.</returns>
    /// <param name="roomId">Room identifier.</param>
    public bool TryToStartCooking(int roomId = 0)
    {
        // A start of MinValue ticks marks an idle slot; any later tick value means cooking is
        // already under way.
        if (mRecipeIds[roomId] >= 0 && mCookingBegins[roomId] <= DateTime.MinValue.Ticks)
        {
            StartCooking(roomId);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Starts the cooking. 
    /// </summary>
    /// <param name="roomId">Room identifier.</param>
    public void StartCooking(int roomId = 0)
    {
        // Stores local-time ticks, which GetCookingBeginDateTime turns back into a DateTime.
        mCookingBegins[roomId] = DateTime.Now.Ticks;
        this.Save();
        UserStatusManager.Instance.TryToSetUpdateTicks();
    }

    /// <summary>
    /// Ends the cooking. 
    /// </summary>
    /// <param name="roomId">Room identifier.</param>
    public void EndCooking(int roomId = 0)
    {
        // The slot is cleared before RefreshRecipes packs the list, so the next queued recipe
        // moves forward. TryToStartCooking(0) then starts slot 0 if it now holds a recipe and is
        // idle.
        mRecipeIds[roomId] = -1;
        RefreshRecipes();

        mCookingBegins[roomId] = DateTime.MinValue.Ticks;
        this.Save();
        UserStatusManager.Instance.TryToSetUpdateTicks();

        TryToStartCooking(0);
    }

    public bool CanCook(GameDataFoodRecipe recipe)
    {
        return true;
    }

    public void SetCookingBegin(long cookingBegin)
    {
        // Writes slot 0 only, and does not save.
        mCookingBegins[0] = cookingBegin;
    }

    public void SetRecipeIds(List<object> list)
    {
        mRecipeIds.Clear();
        // Each element must be a boxed long, because the foreach cast unboxes it; any other boxed
        // type throws InvalidCastException. The list length is not checked here.
        foreach (long data in list)
        {
            mRecipeIds.Add((int)data);
        }
    }

    public List<int> GetRicipeIds()
    {
        // Returns the live list rather than a copy, so a caller's changes alter what the next Save
        // writes.
        return mRecipeIds;
    }

    public void SetReadyFood(List<object> keys, List<object> values)
    {
        // The map is cleared first, so mismatched key and value counts leave it empty and only log
        // a warning.
        mReadyFood.Clear();
        if (keys.Count == values.Count)
        {
            for (int i = 0; i < keys.Count; i++)
            {
                long key = (long)keys[i];
                long value = (long)values[i];
                mReadyFood.Add((int)key, (int)value);
            }
        }
        else
        {
            GameDebug.LogWarning("Fetch datas error!");
        }
    }

    public System.DateTime GetCookingBeginDateTime(int roomId = 0)
    {
        // DateTime.MinValue is tick 0, so this rebuilds the DateTime whose ticks were stored.
        return DateTime.MinValue.AddTicks(GetCookingBegin(roomId));
    }

    public long GetCookingBegin(int roomId = 0)
    {
        return mCookingBegins[roomId];
    }

    public Dictionary<int, int> ReadyFood
    {
        get { return mReadyFood; }
    }

    public int CurrentRecipe(int roomId)
    {
        return mRecipeIds[roomId];
    }
}
