using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Popup for the daily reward of the weekly card.
/// </summary>
public class UICardRewardView : UIMoveAnimationView
{
    public Text dayText;

    /// <summary>
    /// days is the day of the card whose reward is shown (1 to 7); the callers also pass -1.
    /// </summary>
    public void Setup(int days)
    {
        // -1 is the card's instant bonus, which is not one of its days.
        dayText.gameObject.SetActive(days >= 0);
        dayText.text = "Day " + days;
    }
}
