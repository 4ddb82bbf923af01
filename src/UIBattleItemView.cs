using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Popup offering one battle item (booster) for purchase.
/// </summary>
public class UIBattleItemView : UIMoveAnimationView
{
    public Image itemImage;
    public Text itemName;
    public Text itemDesc;
    public Text price;

    /// <summary>
    /// Shows item itemId: its picture, name, description and price.
    /// </summary>
    public void UpdateInformation(int itemId)
    {
        throw new NotImplementedException();
    }
}
