using System;
using UnityEngine;

/// <summary>
/// Base of the in-level item buttons: pressing one starts picking a node on the board, and the
/// picked node is handed to OnPickNode. Only one item is current at a time.
/// </summary>
public abstract class PuzzleItemPicker : MonoBehaviour
{
    /// <summary>
    /// The item whose picking is in progress, or null.
    /// </summary>
    protected static PuzzleItemPicker smCurrentItem;

    /// <summary>
    /// Description shown in the top info panel while this item is picking.
    /// </summary>
    protected string ItemInfoText;

    protected virtual void Awake()
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// The button press: starts picking when the item can be used and is in stock, shows the
    /// out-of-stock offer when it is not.
    /// </summary>
    public virtual void DoPick()
    {
        throw new NotImplementedException();
    }

    protected void StartPick()
    {
        throw new NotImplementedException();
    }

    public virtual void CancelPick()
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Returns whether the node was used; false leaves picking open.
    /// </summary>
    public virtual bool OnPickNode(PuzzleNodeInstance node)
    {
        throw new NotImplementedException();
    }

    public abstract bool ItemAmountEnough();

    public abstract bool ItemCanUse();

    public abstract void ShowOutOfStock();
}
