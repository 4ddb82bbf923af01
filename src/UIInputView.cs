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

    [SerializeField]
    Button okButton;

    Callback<string> mCallback;

    /// <summary>
    /// An empty entry is not handed on: the view stays open and the placeholder's request is shown
    /// as a message.
    /// </summary>
    void Start()
    {
        okButton.onClick.AddListener(delegate
        {
            if (input.text.Length == 0)
            {
                CitrusEventManager.instance.Raise(new ShowMessageEvent(placeholderText.text));
                return;
            }
            Close();
            mCallback(input.text);
        });
    }

    /// <summary>
    /// callback receives the text entered; placeholder is shown while the field is empty and
    /// charLimit bounds the text's length.
    /// </summary>
    public void Setup(Callback<string> callback, string placeholder, int charLimit)
    {
        mCallback = callback;
        placeholderText.text = placeholder;
        input.characterLimit = charLimit;
        input.text = string.Empty;
    }
}
