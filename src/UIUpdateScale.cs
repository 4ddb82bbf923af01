using System;
using UnityEngine;

/// <summary>
/// Scales a planet of the map by its distance from the centre of the screen.
/// </summary>
public class UIUpdateScale : MonoBehaviour
{
    /// <summary>
    /// True when the planet is the one centred on screen.
    /// </summary>
    public bool IsInTheCenter()
    {
        throw new NotImplementedException();
    }
}
