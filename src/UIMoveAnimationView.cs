using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using PelviRio;
using DG.Tweening;

/// <summary>
/// Base of the popups that move in when shown and out when closed. Show (or CommonPopupShow, the
/// popup with a fade behind it) opens the view and PostShow runs once the move-in has ended;
/// Close (or CommonPopupClose) starts the move-out and PostClose runs once it has ended. Each
/// popup counts as one popup layer (UpdatePopupLayerCount) from Show to PostClose. The common
/// popups come from PoolManager and go back to it when CommonPopupClose has ended.
/// </summary>
public class UIMoveAnimationView : MonoBehaviour
{
    /// <summary>
    /// The buttons ToggleButtonActive turns on and off; views add the cells they build.
    /// </summary>
    public List<Button> buttons = new List<Button>();

    /// <summary>
    /// Where a view builds its grid of cells.
    /// </summary>
    public RectTransform gridRect;

    /// <summary>
    /// The part that moves in and out; views put their own animated parts under it.
    /// </summary>
    public GameObject enterAnimation;

    /// <summary>
    /// The dark fade behind the popup; active while the view is open.
    /// </summary>
    public GameObject Mask;

    /// <summary>
    /// Seconds the move in or out takes; the part starts or ends one screen height below.
    /// </summary>
    const float MoveTime = 0.3f;

    /// <summary>
    /// The method the end of the move-out calls, as the close animation's event would: PostClose,
    /// unless the view's prefab names another.
    /// </summary>
    public string closeEndEvent = "PostClose";

    Callback mOnClosed;

    public virtual void Show()
    {
        gameObject.SetActive(true);
        ToggleButtonActive(false);
        CitrusEventManager.instance.Raise(new UpdatePopupLayerCount(1));
        if (IfShowOpenSound())
        {
            GameSoundManager.Instance.PlaySFX(GameSoundManager.Instance.popupOpenSoundName);
        }
        enterAnimation.transform.localPosition = new Vector3(0f, -Screen.height, 0f);
        enterAnimation.transform.DOLocalMove(Vector3.zero, MoveTime).OnComplete(PostShow);
    }

    public virtual void PostShow()
    {
        ToggleButtonActive(true);
    }

    public virtual void Close()
    {
        enterAnimation.transform.DOLocalMove(new Vector3(0f, -Screen.height, 0f), MoveTime).OnComplete(() => SendMessage(closeEndEvent));
    }

    public virtual void PostClose()
    {
        gameObject.SetActive(false);
        CitrusEventManager.instance.Raise(new UpdatePopupLayerCount(-1));
    }

    /// <summary>
    /// Shows the view over a fade, unless bNoFade; onClosed runs once the view has closed.
    /// </summary>
    public virtual void CommonPopupShow(bool bNoFade = false, Callback onClosed = null)
    {
        mOnClosed = onClosed;
        Mask.SetActive(!bNoFade);
        Show();
    }

    /// <summary>
    /// Closes without Close, which views override to call this; the view then goes back to its pool.
    /// An end event that the view's prefab names runs too, before PostClose makes the view inactive.
    /// </summary>
    public virtual void CommonPopupClose()
    {
        enterAnimation.transform.DOLocalMove(new Vector3(0f, -Screen.height, 0f), MoveTime).OnComplete(delegate
        {
            Mask.SetActive(false);
            if (closeEndEvent != "PostClose")
            {
                SendMessage(closeEndEvent);
            }
            PostClose();
            PoolManager.Despawn(transform);
            if (mOnClosed != null)
            {
                mOnClosed();
            }
        });
    }

    /// <summary>
    /// Whether showing plays the open sound; views that play their own return false.
    /// </summary>
    public virtual bool IfShowOpenSound()
    {
        return true;
    }

    public void ToggleButtonActive(bool bActive)
    {
        for (int i = 0; i < buttons.Count; ++i)
        {
            buttons[i].interactable = bActive;
        }
    }
}
