using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One cell of the claw machine's reward preview.
/// </summary>
public class UIRewardItem : MonoBehaviour
{
    public Image itemImage;
    public Text countText;

    /// <summary>
    /// Shows count of item itemId as cell index of the preview; itemId -1 is a character result
    /// of data.
    /// </summary>
    public void UpdateInformation(int itemId, int count, int index, GameDataLottory data)
    {
        throw new NotImplementedException();
    }
}
