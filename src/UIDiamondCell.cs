using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One diamond product of the shop, or the shop's no-ads cell.
/// </summary>
public class UIDiamondCell : MonoBehaviour
{
    public Text countText;
    public Text priceText;

    /// <summary>
    /// Shows diamond product index of the shop view.
    /// </summary>
    public void UpdateInformation(int index, UIDiamondView view)
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Makes this the shop view's no-ads cell.
    /// </summary>
    public void SetNoAdsCell(UIDiamondView view)
    {
        throw new NotImplementedException();
    }
}
