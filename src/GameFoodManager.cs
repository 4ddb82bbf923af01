/*
 * Builds the recipe table lazily on the first Instance access and answers lookups by recipe Id.
 */
using System.Collections.Generic;

/// <summary>The kitchen recipes, from the "FoodRecipe" table.</summary>
public class GameFoodManager : GameDataManager
{
    public const string Schema = "FoodRecipe";

    private static GameFoodManager sSelf = null;

    /// <summary>
    /// Keyed by recipe Id; other classes iterate its values to find or unlock recipes.
    /// </summary>
    public Dictionary<int, IDataWrapper> RecipeDic;

    public static GameFoodManager Instance
    {
        get
        {
            if (sSelf == null)
            {
                sSelf = new GameFoodManager();
            }
            return sSelf;
        }
    }

    protected GameFoodManager()
    {
        // Two records sharing an Id make LoadDic throw, leaving sSelf null.
        RecipeDic = LoadDic<GameDataFoodRecipe>(Schema);
    }

    /// <summary>The recipe with that id, or null.</summary>
    public GameDataFoodRecipe GetRecipe(int id)
    {
        return Find<GameDataFoodRecipe>(RecipeDic, id);
    }
}
