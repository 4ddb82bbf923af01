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

    /// <summary>
    /// Shows info; yesCallback runs when the player confirms. type is the kind of confirmation.
    /// </summary>
    public void SetupInformation(string info, Callback yesCallback, int type)
    {
        throw new NotImplementedException();
    }
}
