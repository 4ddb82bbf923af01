using System;
using UnityEngine;
using UnityEngine.UI;
using PelviRio;

/// <summary>
/// Yes/no popup, spawned from the "ConfirmationView" pool.
/// </summary>
public class UIConfirmation : UIMoveAnimationView
{
    public Text infoText;

    [SerializeField]
    Button yesButton;
    [SerializeField]
    Button noButton;

    Callback mYesCallback;

    void Start()
    {
        yesButton.onClick.AddListener(delegate
        {
            CommonPopupClose();
            mYesCallback();
        });
        noButton.onClick.AddListener(CommonPopupClose);
    }

    /// <summary>
    /// Shows info; yesCallback runs when the player confirms. type is the kind of confirmation;
    /// no caller tells what its kinds change.
    /// </summary>
    public void SetupInformation(string info, Callback yesCallback, int type)
    {
        infoText.text = info;
        mYesCallback = yesCallback;
    }
}
