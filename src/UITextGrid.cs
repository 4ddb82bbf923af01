using System;
using UnityEngine;

/// <summary>
/// A number drawn with image digits, e.g. a pack's price (399 by default).
/// </summary>
public class UITextGrid : MonoBehaviour
{
    /// <summary>
    /// Shows value. The pack sale view passes true for both flags; what they choose is not told.
    /// </summary>
    public void Setup(int value, bool bFlag, bool bFlag2)
    {
        throw new NotImplementedException();
    }
}
