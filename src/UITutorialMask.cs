using System;
using UnityEngine;

/// <summary>
/// The tutorial mask; its shield blocks taps while the mask animates.
/// </summary>
public class UITutorialMask : MonoBehaviour
{
    public void ShowShield()
    {
        throw new NotImplementedException();
    }

    public void HideShield()
    {
        throw new NotImplementedException();
    }
}
