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
    public Button helpButton;

    /// <summary>
    /// Shows item itemId without a count. The callers' flag (false here, true with a count) is
    /// taken as whether the count shows.
    /// </summary>
    public void SetItem(int itemId, bool bShowCount)
    {
        SetItem(itemId, 0, bShowCount);
    }

    /// <summary>
    /// Shows item itemId with count.
    /// </summary>
    public void SetItem(int itemId, int count, bool bShowCount)
    {
        itemImage.sprite = UIUtilityManager.GetItemImage(itemId);
        countText.text = "x" + count;
        countText.gameObject.SetActive(bShowCount);
    }

    /// <summary>
    /// cb runs when the item is pressed.
    /// </summary>
    public void SetSelfButton(Callback cb)
    {
        GetComponent<Button>().onClick.AddListener(() => cb());
    }

    /// <summary>
    /// cb runs when the help button is pressed, with the transform the help is shown at.
    /// </summary>
    public void SetHelpBtn(Callback<Transform> cb)
    {
        helpButton.onClick.AddListener(() => cb(helpButton.transform));
    }
}
