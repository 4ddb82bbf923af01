using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Entry popup of the chick event while its progress is below the last stage.
/// </summary>
public class UIChickEnterView : UIMoveAnimationView
{
    /// <summary>
    /// Shows the event's current progress and tickets.
    /// </summary>
    public void Setup()
    {
        throw new NotImplementedException();
    }
}
