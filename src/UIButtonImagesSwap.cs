using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A tab button that swaps its picture between normal and selected.
/// </summary>
public class UIButtonImagesSwap : MonoBehaviour
{
    public Image targetImage;
    public Sprite normalSprite;

    public void ShowNormalSprite()
    {
        targetImage.sprite = normalSprite;
    }
}
