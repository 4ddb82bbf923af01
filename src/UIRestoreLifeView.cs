/*
 * A refill-lives popup. It fills stamina to the configured limit for a diamond price, falls back
 * to a pack sale or the diamond view when diamonds run short, and retries when those views close.
 * It also offers a rewarded ad under config limits, asking friends for lives through FB login, and
 * an IAP unlimited product. While enabled, it registers four event listeners and starts a
 * one-second loop that shows the next-stamina time.
 */
using UnityEngine;
using System.Collections;
using PelviRio;
using System;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using Facebook.Unity;

public class RestoreLifePostCloseEvent : CitrusGameEvent
{
}

public class AdRestoreLifeFinishEvent : CitrusGameEvent
{
}

public class AdRestoreLifeEarlyFinishEvent : CitrusGameEvent
{
}


public class UIRestoreLifeView : UIMoveAnimationView 
{
    const string REWARD_STRING = "life_video";
    public Text price;
    /// <summary>
    /// Diamond cost of one full refill, read from the game values in Awake.
    /// </summary>
    int singlePrice;
    /// <summary>
    /// Maximum stamina count. Every purchase path refuses when stamina is already at or above it.
    /// </summary>
    int limit;

    public GameObject adGroup;
    public GameObject normalGroup;

    public Text iapPrice;

    public Text nextTime;
    public Text nextTimeLabel;

    string currentLocation = "default";

    /// <summary>
    /// Set only by ManualClose, and reset on each enable. RestoreLifePostClose skips its events
    /// when it is set.
    /// </summary>
    bool bManualClose = false;

    Product iapProduct;

    string productId;

    void Awake()
    {
        //Prepare
        singlePrice = GameValueManager.Instance.GetValue(36).Value;
        limit = GameValueManager.Instance.GetValue((int)WaitMinEnum.StaminaMaxCount).Value;
        price.text = singlePrice.ToString();
        productId = "600162.unlimitedone2";
    }
   
    void OnEnable()
    {
        bManualClose = false;
        //Register notification
        CitrusEventManager.instance.AddListener<DiamondViewPostCloseEvent>(OnDiamondViewPostCloseEvent);
        CitrusEventManager.instance.AddListener<PackSalePostCloseEvent>(OnPackSalePostCloseEvent);
        CitrusEventManager.instance.AddListener<AdRestoreLifeFinishEvent>(OnAdRestoreLifeFinishEvent);
        CitrusEventManager.instance.AddListener<AdRestoreLifeEarlyFinishEvent>(OnAdRestoreLifeEarlyFinishEvent);
        StartCoroutine(crUpdateTime());
    }

    void OnDisable()
    {
        //Unregister notification
        CitrusEventManager.instance.RemoveListener<DiamondViewPostCloseEvent>(OnDiamondViewPostCloseEvent);
        CitrusEventManager.instance.RemoveListener<PackSalePostCloseEvent>(OnPackSalePostCloseEvent);
        CitrusEventManager.instance.RemoveListener<AdRestoreLifeFinishEvent>(OnAdRestoreLifeFinishEvent);
        CitrusEventManager.instance.RemoveListener<AdRestoreLifeEarlyFinishEvent>(OnAdRestoreLifeEarlyFinishEvent);
    }

    /// <summary>
    /// The ad group's visibility is decided by CanWatchAd, and the passed bAds is overwritten
    /// before use.
    /// </summary>
    public void Setup(bool bAds)
    {
        bAds = CanWatchAd();
        adGroup.SetActive(bAds);
    }

    public void SetLocation(string location)
    {
        currentLocation = location;
    }

    /// <summary>
    /// Both retry handlers call TryToPurchase without further prompts. If the player still lacks
    /// diamonds or is already full, nothing happens.
    /// </summary>
    void OnDiamondViewPostCloseEvent(DiamondViewPostCloseEvent e)
    {
        TryToPurchase();
    }

    void OnPackSalePostCloseEvent(PackSalePostCloseEvent e)
    {
        TryToPurchase();
    }

    void OnAdRestoreLifeFinishEvent(AdRestoreLifeFinishEvent e)
    {
        Close();
    }

    /// <summary>
    /// Re-enables the buttons that WatchAd disabled, but leaves the ad group hidden.
    /// </summary>
    void OnAdRestoreLifeEarlyFinishEvent(AdRestoreLifeEarlyFinishEvent e)
    {
        ToggleButtonActive(true);
    }

    public void PostEnter()
    {
    }

    public override void Close()
    {
        base.CommonPopupClose();
    }

    public override void PostClose()
    {
        base.PostClose();
    }

    /// <summary>
    /// Refuses with a message when stamina is full. With an FB login it opens the ask-for-stamina
    /// view; otherwise it starts a FB login tagged with the AskForStamina place.
    /// </summary>
    public void RequestLife()
    {
        int count = UserItemManager.Instance.GetCount(UserItemManager.staminaId);
        if (count >= limit)
        {
            CitrusEventManager.instance.Raise(new ShowMessageEvent("Heart_Full_Des"));
            return;
        }
        if (FB.IsLoggedIn)
        {
            CitrusEventManager.instance.Raise(new ShowAskForStaminaEvent());
        }
        else
        {
            Singleton<NetworkHost>.Instance.LoginWithFB(FacebookLogInPlace.AskForStamina);
        }
    }

    public void SendLife()
    {
    }

    public void PurchaseLife()
    {
        int count = UserItemManager.Instance.GetCount(UserItemManager.staminaId);
        if (count >= limit)
        {
            CitrusEventManager.instance.Raise(new ShowMessageEvent("Heart_Full_Des"));
            return;
        }
        // Tags the trigger name for item changes before the purchase flow runs.
        UserItemManager.Instance.itemTriggerEvent = "Purchase";
        PurchaseLifeWithConfirmation();
    }

    void PurchaseLifeWithConfirmation()
    {
        int count = UserItemManager.Instance.GetCount(UserItemManager.staminaId);
        if (count >= limit)
        {
            CitrusEventManager.instance.Raise(new ShowMessageEvent("Heart_Full_Des"));
            return;
        }
        // When diamonds are short, a pack sale is offered only if its first count plus the current
        // diamonds covers the price. For example, with a price of 90, a pack of 50 and 40 owned
        // reaches 90 and shows the pack. Otherwise the diamond view opens.
        if (!TryToPurchase())
        {
            UserStatusManager.currentDiamondStatus = UserStatusManager.DiamondStatus.refill_lives;
            if (GamePackSaleManager.CanHavePack())
            {
                var pack = GamePackSaleManager.Instance.GetCurrentPackSale();
                if (pack != null && pack.Counts[0] + UserItemManager.Instance.GetCount(UserItemManager.diamondId) >= singlePrice)
                {
                    CitrusEventManager.instance.Raise(new ShowPackSaleEvent(pack));
                    return;
                }
            }

            // No packsale , go to diamondview
            CitrusEventManager.instance.Raise(new ShowDiamondEvent(false));
        }
    }

    /// <summary>
    /// Returns false without any message when stamina is already full, so retries from closed views
    /// stay silent.
    /// </summary>
    bool TryToPurchase()
    {
        int count = UserItemManager.Instance.GetCount(UserItemManager.staminaId);
        if (count >= limit)
        {
            return false;
        }

        if (UserItemManager.Instance.TryRemoveItem(UserItemManager.diamondId, singlePrice, AnalysisConstant.ETrigger.BuyItem.ToString()))
        {
            UserStatusManager.Instance.SetTotalStaminaPurchaseTime(UserStatusManager.Instance.GetTotalStaminaPurchaseTime() + 1);
            // Adds only the missing amount, so a limit of 5 with 2 owned adds 3.
            UserItemManager.Instance.TryToAddStamina(limit - count);
            GameSoundManager.Instance.PlaySFX(GameSoundManager.Instance.fillLifeSoundName);
            CitrusEventManager.instance.Raise(new ResourceUpdateEvent());
            BIUtility.Instance.FillStamina(singlePrice, currentLocation);

            // Closes first, then raises ConfirmationCloseEvent and uploads the user data.
            Close();
            CitrusEventManager.instance.Raise(new ConfirmationCloseEvent());
            Singleton<NetworkHost>.Instance.UploadAllUserData(false);

            // Only on the main menu is the top bar told to play its refill effect. The effect
            // fires when RestoreLifePostClose raises RefillLifeEvent.
            if (UnityScene.GetCurrentScene().CurrentSceneType == UnityScene.SceneType.GameMainMenu)
            {
                GameMenuMain.Instance.mapHud.topMenu.bWillShowEffect = true;
            }

            return true;
        }
        return false;
    }

    /// <summary>
    /// When the ad offer was visible, records that the player refused it. The flag goes on GameMain
    /// in the puzzle scene and on GameInitLoading in any other scene.
    /// </summary>
    public void ManualClose()
    {
        bManualClose = true;
        if(adGroup.activeSelf)
        {
            if (UnityScene.GetCurrentScene().CurrentSceneType == UnityScene.SceneType.GamePuzzleMain)
            {
                GameMain.Instance.bRefuseRestoreByAd = true;
            }
            else
            {
                GameInitLoading.Instance.bRefuseRestoreByAd = true;
            }
        }
        Close();
    }

    /// <summary>
    /// Counts the watch and stores its tick before the ad plays, so CanWatchAd's cooldown and
    /// maxTimes apply from this moment. The buttons and ad group are hidden until an ad event
    /// re-enables the buttons or closes the view.
    /// </summary>
    public void WatchAd()
    {
        if (UserStatusManager.Instance.HaveUnlimitedStamina())
        {
            Close();
            return;
        }
        if (!AdsUtility.Instance.HaveRewarded())
        {
            CitrusEventManager.instance.Raise(new ShowMessageEvent("Internet_Unconnect_Des"));
            return;
        }

        UserStatusManager.Instance.SetAdFreeStaminaTime(UserStatusManager.Instance.GetAdFreeStaminaTime() + 1);
        UserStatusManager.Instance.SetAdFreeStaminaTick(DateTime.Now.Ticks);

        GameSoundManager.Instance.PlaySFX(GameSoundManager.Instance.defaultButtonSoundName);
        ToggleButtonActive(false);
        adGroup.SetActive(false);
        AdsUtility.Instance.TryToShowRewarded(REWARD_STRING, AdsUtility.AdLocation.AddStamina);
    }

    //Check whether can watch ad
    bool CanWatchAd()
    {
        if (UserItemManager.Instance.GetCount(UserItemManager.staminaId) > 0)
        {
            return false;
        }
        var rewardConfig = AdsUtility.Instance.GetAdsConfig(REWARD_STRING);
        //Is this ad opened?
        int open = 1;
        if (rewardConfig.HasField("open"))
        {
            open = (int)rewardConfig.GetField("open").n;
        }


        if (open == 0)
        {
            return false;
        }

        //Have player watch 5 times?
        int maxTimes = 5;
        if (rewardConfig.HasField("maxTimes"))
        {
            maxTimes = (int)rewardConfig.GetField("maxTimes").n;
        }

        if (UserStatusManager.Instance.GetAdFreeStaminaTime() >= maxTimes)
        {
            return false;
        }

        int cd = 120;//second
        if (rewardConfig.HasField("cdSeconds"))
        {
            cd = (int)rewardConfig.GetField("cdSeconds").n;
        }

        //Cd is end?
        long lastUpdateTick = UserStatusManager.Instance.GetAdFreeStaminaTick();
        // The stored tick plus cd seconds is the earliest allowed time. With cd 120, the ad is
        // offered again only 120 seconds after the last watch, measured against UnbiasedTime.
        var lastDate = new DateTime(lastUpdateTick);
        lastDate = lastDate.AddSeconds(cd);
        if (lastDate.CompareTo(UnbiasedTime.Instance.Now()) > 0)
        {
            return false;
        }

        //Is ad available?
        return AdsUtility.Instance.HaveRewarded();
    }

    /// <summary>
    /// Raises RefillLifeEvent along with the post-close event, which lets the top bar play the
    /// effect that TryToPurchase requested.
    /// </summary>
    public void RestoreLifePostClose()
    {
        if (!bManualClose)
        {
            CitrusEventManager.instance.Raise(new RestoreLifePostCloseEvent());
            CitrusEventManager.instance.Raise(new RefillLifeEvent());
        }
    }

    void UpdatePrice()
    {
        // Falls back to a fixed "$1.99" when there is no IAP controller, no product or no
        // localized price.
        iapProduct = Singleton<NetworkHost>.Instance.iapController != null ? Singleton<NetworkHost>.Instance.iapController.GetProductById(productId) : null;
        if (iapProduct != null && iapProduct.metadata != null && iapProduct.metadata.localizedPriceString != null)
        {
            iapPrice.text = GameUtility.ShortenPriceString(iapProduct.metadata.localizedPriceString);
        }
        else
        {
            iapPrice.text = "$" + 1.99f;
        }
    }

    public void OnPurchaseUnlimited()
    {
        Singleton<NetworkHost>.Instance.iapController.ProcessPayment(1.99f, "600162.unlimitedone2", 0);
    }

    /// <summary>
    /// Refreshes once per second and stops restarting once UpdateTime returns false. The loop also
    /// stops when the object is disabled, and OnEnable starts it again.
    /// </summary>
    IEnumerator crUpdateTime()
    {
        bool bNeedUpdate = UpdateTime();
        yield return new WaitForSeconds(1);
        if (bNeedUpdate)
        {
            StartCoroutine(crUpdateTime());
        }
    }

    bool UpdateTime()
    {
        bool bUnl = UserStatusManager.Instance.HaveUnlimitedStamina();
        int count = UserItemManager.Instance.GetCount(UserItemManager.staminaId);
       
        // Uses a fixed threshold of 5, separate from limit. The timer shows only when stamina is
        // not unlimited and the count is below 5.
        if (!bUnl && count < 5)
        {
            nextTime.gameObject.SetActive(true);
            nextTimeLabel.gameObject.SetActive(true);
            nextTimeLabel.text = UserStatusManager.Instance.GetNextStaminaTime();

            return true;
        }
        else
        {
            nextTime.gameObject.SetActive(false);
            nextTimeLabel.gameObject.SetActive(false);
        }
        return false;
    }
}
