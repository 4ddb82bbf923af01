using System;
using UnityEngine;
using UnityEngine.UI;
using PelviRio;

/// <summary>
/// Popup asking the player for a text.
/// </summary>
public class UIInputView : UIMoveAnimationView
{
    public InputField input;
    public Text placeholderText;

    Callback<string> mCallback;

    /// <summary>
    /// callback receives the text entered; placeholder is shown while the field is empty and
    /// charLimit bounds the text's length.
    /// </summary>
    public void Setup(Callback<string> callback, string placeholder, int charLimit)
    {
        mCallback = callback;
        placeholderText.text = placeholder;
        input.characterLimit = charLimit;
    }
}
