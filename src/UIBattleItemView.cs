using System;
using UnityEngine;
using UnityEngine.UI;
using PelviRio;

/// <summary>
/// Popup offering one battle item (booster) for purchase.
/// </summary>
public class UIBattleItemView : UIMoveAnimationView
{
    public Image itemImage;
    public Text itemName;
    public Text itemDesc;
    public Text price;

    int mItemId;

    /// <summary>
    /// Shows item itemId: its picture, name, description and price.
    /// </summary>
    public void UpdateInformation(int itemId)
    {
        mItemId = itemId;
        GameDataItem item = GameItemManager.Instance.GetItem(itemId);
        itemImage.sprite = Resources.Load<Sprite>(item.Icon);
        itemName.text = item.Name;
        itemDesc.text = item.Desc;
        price.text = item.Price.ToString();
    }

    /// <summary>
    /// Buys one of the item for its price in coins and closes; with too few coins the coin shop
    /// opens.
    /// </summary>
    public void Purchase()
    {
        int cost = GameItemManager.Instance.GetItem(mItemId).Price;
        if (UserItemManager.Instance.TryRemoveItem(JellyData.Diamond, cost, AnalysisConstant.ETrigger.BuyItem.ToString()))
        {
            UserItemManager.Instance.AddItem(mItemId, 1, AnalysisConstant.ETrigger.BuyItem.ToString());
            CitrusEventManager.instance.Raise(new ResourceUpdateEvent());
            CitrusEventManager.instance.Raise(new UpdateBattleItemEvent(mItemId));
            Close();
        }
        else
        {
            CitrusEventManager.instance.Raise(new ShowDiamondEvent(false));
        }
    }

    /// <summary>
    /// The item's button hears the view has closed, so a bought item starts its picking.
    /// </summary>
    public override void PostClose()
    {
        base.PostClose();
        CitrusEventManager.instance.Raise(new BattleItemViewCloseEvent(mItemId));
    }
}
