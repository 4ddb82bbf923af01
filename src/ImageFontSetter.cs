using System;
using UnityEngine;

/// <summary>
/// Shows a number with digit images, e.g. the level number.
/// </summary>
public class ImageFontSetter : MonoBehaviour
{
    public void SetNumber(int number)
    {
        throw new NotImplementedException();
    }
}
