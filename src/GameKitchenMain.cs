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
}
