/*
 * Sells a restore for 100 diamonds. A successful buy sets the chick ticket count to 3 and resets
 * its tick to 0. While no ticket is left, a coroutine restarts itself each second to show a
 * countdown built from the stored tick plus 8 hours. A failed buy opens the diamond view, and the
 * purchase is retried when that view raises its post-close event. Closing other than through
 * ManualClose raises RestoreTicketPostCloseEvent.
 */
using UnityEngine;
using System.Collections;
using PelviRio;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

public class UIRestoreBadgeView : UIMoveAnimationView
{
    public List<GameObject> badges;
    public GameObject timerBG;
    public Text timerText;

    bool bManualClose = false;
    int RestorePrice = 100;

    // Use this for initialization
    void Start () 
    {
        for (int i = 0; i < badges.Count; ++i)
        {
            badges[i].SetActive(true);
        }
	}

    // Update is called once per frame
	void Update () 
	{
	}

    void OnEnable()
    {
        bManualClose = false;

        CitrusEventManager.instance.AddListener<DiamondViewPostCloseEvent>(OnDiamondViewPostCloseEvent);

        // Started on every enable. The chain of restarts ends only when a ticket is present or the
        // object is disabled.
        StartCoroutine(SetupBadge());
    }

    void OnDisable()
    {
        CitrusEventManager.instance.RemoveListener<DiamondViewPostCloseEvent>(OnDiamondViewPostCloseEvent);
    }

    public void Setup()
    {
    }

    public void ManualClose()
    {
        bManualClose = true;
        Close();
    }

    /// <summary>
    /// A player-initiated ManualClose raises no event. Any other close, such as after a successful
    /// purchase, does.
    /// </summary>
    public override void PostClose()
    {
        base.PostClose();

        if (!bManualClose)
        {
            CitrusEventManager.instance.Raise(new RestoreTicketPostCloseEvent());
        }
    }

    public void PurchaseTicket()
    {
        PurchaseTicketWithConfirmation();
    }

    void PurchaseTicketWithConfirmation()
    {
        if (!TryToPurchase())
        {
            UserStatusManager.currentDiamondStatus = UserStatusManager.DiamondStatus.chick_buy_times;
            CitrusEventManager.instance.Raise(new ShowDiamondEvent(false));
        }
    }

    /// <summary>
    /// Spends RestorePrice diamonds if the player has enough. It then sets the ticket count and
    /// tick, plays a sound, refreshes the resource bar, closes and uploads the user data.
    /// </summary>
    bool TryToPurchase()
    {
        if (UserItemManager.Instance.TryRemoveItem(UserItemManager.diamondId, RestorePrice, AnalysisConstant.ETrigger.BuyItem.ToString()))
        {
            UserStatusManager.Instance.SetChickTicket(3);
            UserStatusManager.Instance.SetChickTick(0);
            BIUtility.Instance.PurchaseChickTicket();
            GameSoundManager.Instance.PlaySFX(GameSoundManager.Instance.fillLifeSoundName);
            CitrusEventManager.instance.Raise(new ResourceUpdateEvent());
            Close();
            Singleton<NetworkHost>.Instance.UploadAllUserData(false);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Retries once the diamond view closes. If the player still lacks diamonds, it fails quietly
    /// without reopening that view.
    /// </summary>
    void OnDiamondViewPostCloseEvent(DiamondViewPostCloseEvent e)
    {
        TryToPurchase();
    }

    IEnumerator SetupBadge()
    {
        int ticket = UserStatusManager.Instance.GetChickTicket();
        if (ticket > 0)
        {
            timerBG.SetActive(false);
            timerText.gameObject.SetActive(false);
            yield return null;
        }
        else
        {
            timerBG.SetActive(true);
            timerText.gameObject.SetActive(true);
            var current = UnbiasedTime.Instance.Now();

            long tick = UserStatusManager.Instance.GetChickTick();
            // The stored tick counts from DateTime.MinValue, and 8 hours are added to get the next
            // allowed time. For example, a tick at 10:00 with the current time 15:30 gives 18:00,
            // which shows as 02h30m. A time already passed shows 00h00m.
            DateTime tickTime = DateTime.MinValue.AddTicks(tick).AddHours(8);           
            if (tickTime.CompareTo(current) >= 0)
            {
                 var dif = tickTime - current;
                // (int)dif.TotalHours can go past 23, so 30 hours left shows as 30h, while
                // dif.Minutes stays in 0–59.
                timerText.text =  string.Format("<color=#E19747FF>Next try in:</color> <size=30>{0:00}h{1:00}m</size>", (int)dif.TotalHours, dif.Minutes);
            }
            else
            {
                timerText.text = string.Format("<color=#E19747FF>Next try in:</color> <size=30>{0:00}h{1:00}m</size>", 0, 0);
            }

            yield return new WaitForSeconds(1);
            StartCoroutine(SetupBadge());
        }
    }
}
