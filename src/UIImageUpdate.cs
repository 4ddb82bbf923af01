using System;
using UnityEngine;

/// <summary>
/// Switches a cell's picture between its states; the shop's first pack uses state 1, the others
/// state 0.
/// </summary>
public class UIImageUpdate : MonoBehaviour
{
    public void UpdateImage(int state)
    {
        throw new NotImplementedException();
    }
}
