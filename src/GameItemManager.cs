using System.Collections.Generic;

/// <summary>The items, from the "Item" table.</summary>
public class GameItemManager : GameDataManager
{
    public const string Schema = "Item";

    /// <summary>Item ids: coins are item 1, lives item 4, unlimited lives (minutes) 1001.</summary>
    public enum ItemType
    {
        Diamond = 1,
        Heart = 4,
        FreeTime = 1001,
    }

    private static GameItemManager sSelf = null;

    public Dictionary<int, IDataWrapper> ItemDic;

    public static GameItemManager Instance
    {
        get
        {
            if (sSelf == null)
            {
                sSelf = new GameItemManager();
            }
            return sSelf;
        }
    }

    protected GameItemManager()
    {
        ItemDic = LoadDic<GameDataItem>(Schema);
    }

    /// <summary>The item with that id, or null.</summary>
    public GameDataItem GetItem(int id)
    {
        return Find<GameDataItem>(ItemDic, id);
    }

    /// <summary>Whether the item is a food (throws for an id the item table lacks).</summary>
    public bool IsFood(int itemId)
    {
        return GetItem(itemId).Type == (int)GameDataItem.ItemType.Food;
    }

    /// <summary>The id of the recipe that makes the item, or -1 when none does.</summary>
    public int TryToGetFoodRecipe(int itemId)
    {
        foreach (IDataWrapper record in GameFoodManager.Instance.RecipeDic.Values)
        {
            GameDataFoodRecipe recipe = record as GameDataFoodRecipe;
            if (recipe.TargetId == itemId)
            {
                return recipe.Id;
            }
        }
        return -1;
    }
}
