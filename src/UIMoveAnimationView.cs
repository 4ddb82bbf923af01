using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using PelviRio;

/// <summary>
/// Base of the popups that move in when shown and out when closed. Show (or CommonPopupShow, the
/// popup with a fade behind it) opens the view and PostShow runs once the move-in has ended;
/// Close (or CommonPopupClose) starts the move-out and PostClose runs once it has ended. The moves
/// follow FenberioGlobals' defaultUIEnter and defaultUIClose curves, the fade its defaultUIFadeIn
/// and defaultUIFadeOut curves.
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

    public virtual void Show()
    {
        throw new NotImplementedException();
    }

    public virtual void PostShow()
    {
        throw new NotImplementedException();
    }

    public virtual void Close()
    {
        throw new NotImplementedException();
    }

    public virtual void PostClose()
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Shows the view over a fade, unless bNoFade; onClosed runs once the view has closed.
    /// </summary>
    public virtual void CommonPopupShow(bool bNoFade = false, Callback onClosed = null)
    {
        throw new NotImplementedException();
    }

    public virtual void CommonPopupClose()
    {
        throw new NotImplementedException();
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
