/*
 * One entry in the recipe grid. Set stores a recipe and shows its target item in TargetItem. The
 * help button looks up the recipe's own item and asks the kitchen to show its description.
 */
using UnityEngine;
using UnityEngine.UI;
using PelviRio;

public class UIRecipeItem : MonoBehaviourEx 
{
    [SerializeField]
    private UIItem TargetItem;
    public Transform lockCondition;
    public Transform unlockCondition;

    [SerializeField]
    private GameObject LockedView;
    [SerializeField]
    private GameObject UnlockedView;

    public Image CostItem;

    public GameDataFoodRecipe Recipe;

    /// <summary>
    /// Wires TargetItem's click and help callbacks once, before any Set call.
    /// </summary>
    void Awake()
    {
        TargetItem.SetSelfButton(OnButton);
        TargetItem.SetHelpBtn(OnHelpButton);
    }

    // Use this for initialization
    void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {

	}

    protected void OnButton()
    {
    }

    public void Set(GameDataFoodRecipe recipe)
    {
        Recipe = recipe;
        TargetItem.SetItem(recipe.Target.Id, false);
    }

    /// <summary>
    /// Looks up Recipe.Id, not Recipe.Target.Id. It needs Set to have been called first, or Recipe
    /// is null.
    /// </summary>
    public void OnHelpButton(Transform t)
    {
        var item = GameItemManager.Instance.GetItem(Recipe.Id);
        GameKitchenMain.Instance.ShowRecipeHelp(transform, item.Desc);
    }
}
