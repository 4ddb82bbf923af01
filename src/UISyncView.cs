using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Popup for syncing the progress with the server.
/// </summary>
public class UISyncView : UIMoveAnimationView
{
    /// <summary>
    /// Shows the local and the remote progress.
    /// </summary>
    public void UpdateInformation()
    {
        throw new NotImplementedException();
    }
}
