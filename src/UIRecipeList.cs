/*
 * Lists every food recipe as a UIRecipeItem in a grid, built once in Awake. Each entry is then
 * shown or hidden by a recipe-id range to switch between a recipe tab and a gem tab. Switching
 * tabs resets the other tab button's sprite. Update refreshes the love count every frame, and two
 * buttons add 30 magic or 30 love.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIRecipeList : MonoBehaviourEx
{
    public enum RecipeItemType
    {
        None = -1,
        Recipe,
        Gem,
    }

    [SerializeField]
    private GridLayoutGroup Grid;
    [SerializeField]
    private UIRecipeItem UIItem;

    public UIKitchen Kitchen;
    public Transform magicText;
    public Transform loveText;

    public UIButtonImagesSwap menuBtn;
    public UIButtonImagesSwap materialBtn;
    
	// Use this for initialization
    void Awake()
    {
        // One child is created per RecipeDic entry. ShowItemType later walks these children by
        // index, so the grid should hold only UIRecipeItem children.
        foreach (var kvp in GameFoodManager.Instance.RecipeDic)
        {
            var item = Instantiate(UIItem);
            item.Set(kvp.Value as GameDataFoodRecipe);
            item.transform.SetParent(Grid.transform, false);
        }
    }
	
	// Update is called once per frame
	void Update () 
	{
        UIUtility.SetText(loveText, UserItemManager.Instance.GetCount(UserItemManager.loveId).ToString());
	}

    public void Show(UserKitchen kitchen = null)
    {
       
        gameObject.SetActive(true);
        ShowRecipeList();
    }

    /// <summary>
    /// Shows children by id range. Recipe shows ids below 400 and Gem shows ids above 600, so 350
    /// appears only under Recipe, 650 only under Gem, and 500 under neither. None matches no case
    /// and hides every item.
    /// </summary>
    public void ShowItemType(RecipeItemType type)
    {
        for (int i = 0; i < Grid.transform.childCount; i++)
        {
            var item = Grid.transform.GetChild(i).GetComponent<UIRecipeItem>();
            bool show = false;
            switch (type)
            {
                case RecipeItemType.Recipe:
                    show = item.Recipe.Id < 400; 
                    break;
                case RecipeItemType.Gem:
                    show = item.Recipe.Id > 600;
                    break;
            }
            item.gameObject.SetActive(show);
        }
    }

    /// <summary>
    /// Resets materialBtn, the other tab's button, to its normal sprite. ShowGemList does the same
    /// for menuBtn.
    /// </summary>
    public void ShowRecipeList()
    {
        ShowItemType(RecipeItemType.Recipe);
        materialBtn.ShowNormalSprite();
    }

    public void ShowGemList()
    {
        ShowItemType(RecipeItemType.Gem);
        menuBtn.ShowNormalSprite();
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

    public void AddMagic()
    {
        UserItemManager.Instance.TryToAddMagic(30);
    }

    public void AddLove()
    {
        UserItemManager.Instance.AddItem(UserItemManager.loveId, 30, AnalysisConstant.ETrigger.AddLove.ToString());
    }
}
