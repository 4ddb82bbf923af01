using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Switches a cell's picture between its states; the shop's first pack uses state 1, the others
/// state 0.
/// </summary>
public class UIImageUpdate : MonoBehaviour
{
    /// <summary>
    /// The cell's pictures, one a state.
    /// </summary>
    public List<Sprite> sprites;

    /// <summary>
    /// The cell's Image shows the picture of state.
    /// </summary>
    public void UpdateImage(int state)
    {
        GetComponent<Image>().sprite = sprites[state];
    }
}
