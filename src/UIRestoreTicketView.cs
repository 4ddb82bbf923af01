/*
 * Sells one sunflower ticket for 100 diamonds. If diamonds are short, it opens the diamond view
 * with the sunflower_buy_times status and retries the purchase when that view raises its
 * post-close event. Closing other than through ManualClose raises RestoreTicketPostCloseEvent.
 * Only the DiamondViewPostCloseEvent listener is registered while enabled.
 */
using UnityEngine;
using PelviRio;

public class AdRestoreTicketFinishEvent : CitrusGameEvent
{
}

public class RestoreTicketPostCloseEvent : CitrusGameEvent
{
}

public class AdRestoreTicketEarlyFinishEvent : CitrusGameEvent
{
}

public class UIRestoreTicketView : UIMoveAnimationView
{
    bool bManualClose = false;
    int RestorePrice = 100;

    // Use this for initialization
    void Start () 
    {
	}
	
	// Update is called once per frame
	void Update () 
    {
	}

    void OnEnable()
    {
        bManualClose = false;
        CitrusEventManager.instance.AddListener<DiamondViewPostCloseEvent>(OnDiamondViewPostCloseEvent);
    }

    void OnDisable()
    {
        CitrusEventManager.instance.RemoveListener<DiamondViewPostCloseEvent>(OnDiamondViewPostCloseEvent);
    }

    public void Setup()
    {
    }

    void OnAdRestoreTicketFinishEvent(AdRestoreTicketFinishEvent e)
    {
        Close();
    }

    void OnAdRestoreTicketEarlyFinishEvent(AdRestoreTicketEarlyFinishEvent e)
    {
        Setup();
    }

    public void ManualClose()
    {
        bManualClose = true;
        Close();
    }

    /// <summary>
    /// A player-initiated ManualClose raises no event. A close after a successful purchase does.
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
            UserStatusManager.currentDiamondStatus = UserStatusManager.DiamondStatus.sunflower_buy_times;
            CitrusEventManager.instance.Raise(new ShowDiamondEvent(false));
        }
    }

    /// <summary>
    /// Adds one ticket through TryAddSunflowerTicket after spending RestorePrice diamonds. It then
    /// plays a sound, refreshes the resource bar, closes and uploads the user data.
    /// </summary>
    bool TryToPurchase()
    {
        int count = UserStatusManager.Instance.GetChristmasTicket();
        if (UserItemManager.Instance.TryRemoveItem(UserItemManager.diamondId, RestorePrice, AnalysisConstant.ETrigger.BuyItem.ToString()))
        {
            UserStatusManager.Instance.TryAddSunflowerTicket(1);
            BIUtility.Instance.PurchaseSunflowerTicket();
            GameSoundManager.Instance.PlaySFX(GameSoundManager.Instance.fillLifeSoundName);
            CitrusEventManager.instance.Raise(new ResourceUpdateEvent());
            Close();
            Singleton<NetworkHost>.Instance.UploadAllUserData(false);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Retries after the diamond view closes. If diamonds are still short, it fails without
    /// reopening that view.
    /// </summary>
    void OnDiamondViewPostCloseEvent(DiamondViewPostCloseEvent e)
    {
        TryToPurchase();
    }
}
