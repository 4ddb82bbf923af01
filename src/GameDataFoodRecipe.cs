/// <summary>A kitchen recipe from the "FoodRecipe" table: makes the item TargetId.</summary>
public class GameDataFoodRecipe : GameDataManager.IDataWrapper
{
    public int Id { get; set; }
    public int TargetId { get; set; }
    /// <summary>Cleared level from which the recipe can be made.</summary>
    public int Unlock_Level { get; set; }
    /// <summary>Cooking time.</summary>
    public float CostTime { get; set; }

    /// <summary>The item the recipe makes (null when the item table lacks it).</summary>
    public GameDataItem Target
    {
        get { return GameItemManager.Instance.GetItem(TargetId); }
    }
}
