using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Popup of the chick event once every stage is done.
/// </summary>
public class UIChickEnterViewComplete : UIMoveAnimationView
{
    public void Setup()
    {
        throw new NotImplementedException();
    }
}
