using System;
using UnityEngine;

/// <summary>
/// Scrolls a grid so that the child nearest its centre is centred.
/// </summary>
public class CenterOnChild : MonoBehaviour
{
    /// <summary>
    /// Called once every child of the grid exists.
    /// </summary>
    public void Init()
    {
        throw new NotImplementedException();
    }
}
