using System;
using UnityEngine;
using UnityEngine.UI;
using PelviRio;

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

    /// <summary>
    /// The item's button press goes to DoPick.
    /// </summary>
    protected virtual void Awake()
    {
        GetComponent<Button>().onClick.AddListener(DoPick);
    }

    /// <summary>
    /// The button press: starts picking when the item can be used and is in stock, shows the
    /// out-of-stock offer when it is not; pressed again while picking, it cancels.
    /// </summary>
    public virtual void DoPick()
    {
        if (GameMain.Instance.CanPlayerClick())
        {
            if (GameMain.Instance.IsPicking() && smCurrentItem == this)
            {
                CancelPick();
            }
            else if (smCurrentItem == null)
            {
                if (!ItemCanUse())
                {
                    return;
                }
                if (!ItemAmountEnough())
                {
                    ShowOutOfStock();
                    return;
                }
                StartPick();
                smCurrentItem = this;
            }
        }
    }

    protected void StartPick()
    {
        GameMain.Instance.StartPicking(OnPickNode);
        CitrusEventManager.instance.Raise(new UIGameTopInfo.UITopInfoEvent(true, UIGameTopInfo.UITopInfoEvent.Type.None, ItemInfoText));
    }

    public virtual void CancelPick()
    {
        EndPick();
    }

    /// <summary>
    /// Returns whether the node was used; false leaves picking open.
    /// </summary>
    public virtual bool OnPickNode(PuzzleNodeInstance node)
    {
        EndPick();
        return true;
    }

    private void EndPick()
    {
        smCurrentItem = null;
        GameMain.Instance.EndPicking();
        CitrusEventManager.instance.Raise(new UIGameTopInfo.UITopInfoEvent(false));
    }

    public abstract bool ItemAmountEnough();

    public abstract bool ItemCanUse();

    public abstract void ShowOutOfStock();
}
