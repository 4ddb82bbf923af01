using System;
using UnityEngine;
using UnityEngine.UI;
using PelviRio;

/// <summary>
/// An item's picture, with an optional count, a button on the item and a help button.
/// </summary>
public class UIItem : MonoBehaviour
{
    public Image itemImage;
    public Text countText;

    /// <summary>
    /// Shows item itemId without a count. The callers' flag (false here, true with a count) is not
    /// explained by them.
    /// </summary>
    public void SetItem(int itemId, bool bFlag)
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Shows item itemId with count.
    /// </summary>
    public void SetItem(int itemId, int count, bool bFlag)
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// cb runs when the item is pressed.
    /// </summary>
    public void SetSelfButton(Callback cb)
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// cb runs when the help button is pressed, with the transform the help is shown at.
    /// </summary>
    public void SetHelpBtn(Callback<Transform> cb)
    {
        throw new NotImplementedException();
    }
}
