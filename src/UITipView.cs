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

    [SerializeField]
    Button closeButton;

    Callback mCallback;

    void Start()
    {
        closeButton.onClick.AddListener(Close);
    }

    /// <summary>
    /// Shows message; callback runs when the view closes.
    /// </summary>
    public void SetupInformation(string message, Callback callback)
    {
        messageText.text = message;
        mCallback = callback;
    }

    public override void PostClose()
    {
        base.PostClose();
        if (mCallback != null)
        {
            mCallback();
        }
    }
}
