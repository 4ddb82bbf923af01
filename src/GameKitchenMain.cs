using System;
using UnityEngine;

/// <summary>
/// Main of the kitchen scene.
/// </summary>
public class GameKitchenMain : UnityScene
{
    static GameKitchenMain mSelf;

    public static GameKitchenMain Instance
    {
        get
        {
            if (mSelf == null)
            {
                mSelf = GameObject.FindObjectOfType<GameKitchenMain>();
            }
            return mSelf;
        }
    }

    public UIRecipeList recipeList;
    public Transform recipeHelp;

    UserKitchen mKitchen;
    UserRecipe mRecipes;

    /// <summary>
    /// Unlocks the recipes the player's cleared level has reached and lists them.
    /// </summary>
    void Start()
    {
        int user = UserStatusManager.Instance.GetCurrentUser();
        mKitchen = new UserKitchen(user);
        mRecipes = new UserRecipe(user);
        foreach (GameDataManager.IDataWrapper record in GameFoodManager.Instance.RecipeDic.Values)
        {
            GameDataFoodRecipe recipe = record as GameDataFoodRecipe;
            if (mRecipes.IsLocked(recipe.Id) && UserStatusManager.Instance.GetClearedLevel() >= recipe.Unlock_Level)
            {
                mRecipes.Unlock(recipe.Id);
            }
        }
        recipeList.Show(mKitchen);
    }

    /// <summary>
    /// Shows desc, a recipe's help, at anchor.
    /// </summary>
    public void ShowRecipeHelp(Transform anchor, string desc)
    {
        recipeHelp.gameObject.SetActive(true);
        recipeHelp.position = anchor.position;
        UIUtility.SetText(recipeHelp, desc);
    }

    /// <summary>
    /// The cook button of a recipe: an unlocked recipe whose foods are in stock takes them and
    /// adds its dish to the kitchen's ready food; otherwise a message says why not.
    /// </summary>
    public void Cook(int recipeId)
    {
        GameDataFoodRecipe recipe = GameFoodManager.Instance.GetRecipe(recipeId);
        if (mRecipes.IsLocked(recipeId))
        {
            UIPopupPanel.Show("Clear level " + recipe.Unlock_Level + " first");
            return;
        }
        for (int i = 0; i < recipe.FoodIds.Count; i++)
        {
            if (!UserItemManager.Instance.HasEnoughItem(recipe.FoodIds[i], recipe.FoodCounts[i]))
            {
                UIPopupPanel.Show("Not enough " + GameItemManager.Instance.GetItem(recipe.FoodIds[i]).Desc);
                return;
            }
        }
        for (int i = 0; i < recipe.FoodIds.Count; i++)
        {
            UserItemManager.Instance.TryRemoveItem(recipe.FoodIds[i], recipe.FoodCounts[i]);
        }
        mKitchen.AddReadyFood(recipe.TargetId, 1);
    }
}
