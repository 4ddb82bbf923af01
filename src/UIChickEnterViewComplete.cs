using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Popup of the chick event once every stage is done.
/// </summary>
public class UIChickEnterViewComplete : UIMoveAnimationView
{
    public Text progressText;

    /// <summary>
    /// Shows the stages done, as the entry popup does.
    /// </summary>
    public void Setup()
    {
        progressText.text = UIUtility.GetFractionText(UserStatusManager.Instance.GetChickProgress(), 6);
    }
}
