using System;
using UnityEngine;
using UnityEngine.UI;
using PelviRio;

/// <summary>
/// Popup with a tip.
/// </summary>
public class UITipView : UIMoveAnimationView
{
    public Text messageText;

    /// <summary>
    /// Shows message; callback runs when the view closes.
    /// </summary>
    public void SetupInformation(string message, Callback callback)
    {
        throw new NotImplementedException();
    }
}
