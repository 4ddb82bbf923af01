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
        if (itemId == -1)
        {
            // The pet whose piece or coupon the result gives.
            GameDataItem piece = GameItemManager.Instance.GetItem(data.RewardContent[0]);
            itemImage.sprite = Resources.Load<Sprite>(GameSkillManager.Instance.LoadAlly(piece.Value).Icon);
        }
        else
        {
            itemImage.sprite = Resources.Load<Sprite>(GameItemManager.Instance.GetItem(itemId).Icon);
        }
        countText.text = "x" + count;
    }
}
