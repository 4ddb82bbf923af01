using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a number with digit images, e.g. the level number: its Text drawn in an image font.
/// </summary>
public class ImageFontSetter : MonoBehaviour
{
    public void SetNumber(int number)
    {
        GetComponent<Text>().text = number.ToString();
    }
}
