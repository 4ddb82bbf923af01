using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A number drawn with image digits, e.g. a pack's price (399 by default).
/// </summary>
public class UITextGrid : MonoBehaviour
{
    /// <summary>
    /// Shows value. The pack sale view passes true for both flags with a price in cents; here the
    /// first puts a dollar sign in front and the second shows the cents after a point (399 reads
    /// "$3.99"). The text stands for the digit images.
    /// </summary>
    public void Setup(int value, bool bDollar, bool bCents)
    {
        string digits = bCents ? (value / 100) + "." + (value % 100).ToString("00") : value.ToString();
        GetComponent<Text>().text = (bDollar ? "$" : string.Empty) + digits;
    }
}
