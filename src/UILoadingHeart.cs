/*
 * Shows the player's stamina on the loading screen. Start reads the maximum heart count and a
 * recovery value once, then starts a coroutine that redraws the display and, after one second,
 * starts a fresh pass of itself. Each pass shows one of two things: the heart icon with the
 * current count and either "Full" or the time to the next heart, or, while unlimited stamina is
 * active, the infinite-heart icon with the unlimited time still left.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using PelviRio;
using UnityEngine.Purchasing;
using I2.Loc;
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine.Purchasing.Security;

public class UILoadingHeart : MonoBehaviour
{
    public Text staminaText;
    public Text staminaInfo;
    public Image plusImage;
    public Button StaminaButton;
    public Image Heart;
    public Image InfiniteHeart;

    private int maxStamina;
    private int staminaRecover;

    // Use this for initialization
    void Start ()
    {
        // Both values are read only here and passed to the next-heart time lookup on every pass,
        // so changes made after Start are not seen.
        maxStamina = GameValueManager.Instance.GetValue((int)WaitMinEnum.StaminaMaxCount).Value;
        staminaRecover = GameValueManager.Instance.GetValue(3).Value;

        StartCoroutine(UpdateStamina());
    }
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    IEnumerator UpdateStamina()
    {
        bool bHideButton = false;
        float countScale = 1.0f;
        {
            bool bHaveUnlimited = UserStatusManager.Instance.HaveUnlimitedStamina();

            Heart.gameObject.SetActive(!bHaveUnlimited);
            InfiniteHeart.gameObject.SetActive(bHaveUnlimited);

            if (!bHaveUnlimited)
            {
                int stamina = UserItemManager.Instance.GetCount((int)GameItemManager.ItemType.Heart);
                staminaText.text = stamina.ToString();

                if(stamina >= maxStamina)
                {
                    bHideButton = true;
                    staminaInfo.text = "Full";
                }
                else
                {
                    staminaInfo.text = UserStatusManager.Instance.GetNextStaminaTime(maxStamina, staminaRecover);
                }
            }
            else
            {
                bHideButton = true;
                staminaText.text = string.Empty;
                countScale = 1.6f;
                TimeSpan remainTime;
                remainTime = (new DateTime(UserStatusManager.Instance.GetUnlimitedStaminaTicks()) - UnbiasedTime.Instance.Now());
                
                // From one hour up the time is rounded up to whole hours: 2 h 30 min gives
                // TotalHours 2.5, truncated to 2, plus 1, shown as "3h". Under an hour it shows
                // minutes and seconds, e.g. "45:07".
                if (remainTime.TotalHours >= 1.0f)
                {
                    staminaInfo.text = ((int)remainTime.TotalHours + 1).ToString() + "h";
                }
                else
                {
                    staminaInfo.text = string.Format("{0:00}", remainTime.Minutes) + ":" + string.Format("{0:00}", remainTime.Seconds);
                }

            }

            yield return new WaitForSeconds(1.0f);
        }

        // Starts the next pass and ends this one, so passes never nest.
        StartCoroutine(UpdateStamina());
    }
}
