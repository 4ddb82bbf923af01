using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Popup for syncing the progress with the server.
/// </summary>
public class UISyncView : UIMoveAnimationView
{
    public Text localLevelText;

    [SerializeField]
    Button closeButton;

    void Start()
    {
        closeButton.onClick.AddListener(Close);
    }

    /// <summary>
    /// Shows the levels cleared on this device. NetworkHost keeps no copy of the server's progress
    /// to show beside it.
    /// </summary>
    public void UpdateInformation()
    {
        localLevelText.text = "Level " + UserStatusManager.Instance.GetClearedLevel();
    }
}
