/*
 * Wraps the ad SDK in one persistent object. At start it registers the SDK callbacks.
 * Interstitials are shown only if no purchase or recent rewarded ad is in progress, the per-ad
 * cooldown has passed and the player has cleared enough levels. Rewarded-ad results become game
 * events. A rewarded show stores the requesting AdLocation, and the SDK's will-open, given and
 * close callbacks then use _bComplete to decide whether WatchVideoCallBack or
 * EarlyCloseVideoCallback runs. Both of those reset the location to None. The interstitial
 * callbacks keep _lastTime, which TryToShowInterstitial reads for the cooldown.
 */
using PelviRio;
using Polymer;
using System;
using System.Collections;
using UnityEngine;


public class AdsUtility : MonoBehaviour
{
    /// <summary>
    /// Selects which reward event or skip event runs when the ad closes; None matches no branch in
    /// either handler, so nothing is raised for it.
    /// </summary>
    public enum AdLocation
    {
        None,
        AddStamina,
        PlusFive,
        CoinShop,
        FreeSpin,
        FreePreItem,
        FreeCoin,
        FreeBooster,
        ClawMachine,
        FreeSkin,
    }

    /// <summary>
    /// Set by TryToShowRewarded and read when the ad closes; being a single field, a second request
    /// before the close replaces the first location.
    /// </summary>
    private AdLocation location;

    public static AdsUtility Instance;
    
    /// <summary>
    /// Close time of the last interstitial. MinValue lets the first interstitial pass the cooldown,
    /// and MaxValue while one is on screen makes every TryToShowInterstitial return early.
    /// </summary>
    private DateTime _lastTime = DateTime.MinValue;
    /// <summary>
    /// Set as soon as SwitchIAPStatus(true) is called, and cleared 10 seconds after
    /// SwitchIAPStatus(false).
    /// </summary>
    private bool _bInIAP = false;
    /// <summary>
    /// True from a rewarded show until 10 seconds after that ad closes; while true, interstitials
    /// are skipped.
    /// </summary>
    private bool _bInRewarded = false;
    /// <summary>
    /// Set only by the reward-given callback, so a close that arrives without it counts as an early
    /// close.
    /// </summary>
    private bool _bComplete = false;

    /// <summary>
    /// Cooldown used when the ad config has no cdSeconds field.
    /// </summary>
    const int CD_TIME = 120; // in seconds

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        // Kept across scene loads so the handlers registered in InitSDK stay on a live object.
        DontDestroyOnLoad(this);
        InitSDK();
    }

    private void InitSDK()
    {
        // The init-finished handler is assigned before init is requested, so it is in place
        // whenever the SDK reports completion.
        UPSDK.UPSDKInitFinishedCallback = actionForSdkInitFinish;
        Singleton<UpltvManager>.Instance.InitPolyAdSDK();

        UPSDK.UPInterstitialWillShowCallback = actionForInterShow;
        UPSDK.UPInterstitialDidCloseCallback = actionForInterClose;

        UPSDK.UPRewardWillOpenCallback = actionForRewardWillOpen;
        UPSDK.UPRewardDidOpenCallback = actionForRewardDidOpen;
        UPSDK.UPRewardDidClickCallback = actionForRewardDidClick;
        UPSDK.UPRewardDidGivenCallback = actionForRewardDidGiven;
        UPSDK.UPRewardDidAbandonCallback = actionForRewardDidAbandon;
        UPSDK.UPRewardDidCloseCallback = actionForRewardDidClose;
    }

    private void actionForSdkInitFinish(bool result, string msg)
    {
        string deviceKey;
        // The FB id is the key for the A/B config when one exists, otherwise the device
        // identifier; the third argument is 0 for users with no purchases and 1 otherwise.
        if (UserStatusManager.Instance.FBIdExsits())
        {
            deviceKey = UserStatusManager.Instance.GetCurrentUserFBId();
        }
        else
        {
            deviceKey = SystemInfo.deviceUniqueIdentifier;
        }
        PolyBaseApi.initAbtConfigJson(deviceKey, true, UserStatusManager.Instance.GetIAPCount() <= 0 ? 0 : 1, UserStatusManager.Instance.GetCampaign(), string.Empty, -1);
    }

    private void actionForInterShow(string result, string msg)
    {
        // No time is later than MaxValue, so every interstitial request is refused while this one
        // is on screen.
        _lastTime = DateTime.MaxValue;
    }

    private void actionForInterClose(string result, string msg)
    {
        // The cooldown counts from the close, not from the show.
        _lastTime = UnbiasedTime.Instance.Now();
    }

    private void actionForRewardWillOpen(string result, string msg)
    {
        GameDebug.Log("reward will open " + result + " " + msg);
        // Reset for each ad so a given flag left from an earlier ad cannot mark this one complete.
        _bComplete = false;
    }

    private void actionForRewardDidOpen(string result, string msg)
    {
        GameDebug.Log("reward did open " + result + " " + msg);
    }

    private void actionForRewardDidClick(string result, string msg)
    {
        GameDebug.Log("reward did click " + result + " " + msg);
    }

    private void actionForRewardDidGiven(string result, string msg)
    {
        GameDebug.Log("reward did given " + result + " " + msg);
        _bComplete = true;
    }

    private void actionForRewardDidAbandon(string result, string msg)
    {
        GameDebug.Log("reward did abandon " + result + " " + msg);
    }

    private void actionForRewardDidClose(string result, string msg)
    {
        GameDebug.Log("reward did close " + result + " " + msg);

        // The given callback must arrive before close for the reward to be granted; otherwise the
        // location's skip event is raised.
        if (!_bComplete)
        {
            EarlyCloseVideoCallback();
        }
        else
        {
            WatchVideoCallBack();
        }
        
        // Raises the volume event with 1 in place of the 0.5 used when the rewarded ad was shown.
        UnityTimer.Start(this, 0.5f, () =>
        {
            CitrusEventManager.instance.Raise(new MusicVolumeEvent(1, 0.5f));
        });

        // Delay for 10 seconds before inters show
        UnityTimer.Start(this, 10f, () =>
        {
            // Cleared only after the delay, so TryToShowInterstitial keeps returning early until
            // then.
            _bInRewarded = false;
        });
    }

    /// <summary>
    /// Returns without showing unless every gate passes, in this order: no purchase flow, no recent
    /// rewarded ad, cooldown elapsed, cleared level reached, ad ready. Example: with no cdSeconds
    /// (120 s) and the last interstitial closed 90 s ago, the gap check returns.
    /// </summary>
    public void TryToShowInterstitial(string adId)
    {
        if (_bInIAP)
        {
            return;
        }

        if (_bInRewarded)
        {
            return;
        }

        JSONObject config = GetAdsConfig(adId);
        int cdTimeInSec = CD_TIME;
        if (config.HasField("cdSeconds"))
        {
            // The JSON number is cast to int, dropping any fraction.
            cdTimeInSec = (int)config.GetField("cdSeconds").n;
        }

        DateTime nowTime = UnbiasedTime.Instance.Now();
        // Also catches the MaxValue set while an interstitial is showing, and keeps the gap
        // computed below from going negative.
        if (nowTime <= _lastTime)
        {
            return;
        }

        TimeSpan timeGap = nowTime - _lastTime;
        if (timeGap.TotalSeconds < cdTimeInSec)
        {
            return;
        }

        // Default minimum when the config has no startLevel; for example, with startLevel 10 and 9
        // cleared levels, no ad is shown.
        int startLevel = 10;
        if (config.HasField("startLevel"))
        {
            startLevel = (int)config.GetField("startLevel").n;
        }

        if (UserStatusManager.Instance.GetClearedLevel() < startLevel)
        {
            return;
        }

        if (PolyBaseApi.isInterstitialReady(adId))
        {
            PolyBaseApi.showInterstitialAd(adId);
        }
    }

    void OnApplicationPause(bool isPaused) 
    {
        GameDebug.Log("OnApplicationPause = " + isPaused);
    }

    public bool HaveRewarded()
    {
        // Readiness is checked without an ad id, unlike interstitials.
        return PolyBaseApi.isRewardReady();
    }


    public void TryToShowRewarded(string adId, AdLocation adLocation)
    {
        // Stored before the readiness check so the early-close path below also sees the location.
        location = adLocation;
        if (PolyBaseApi.isRewardReady())
        {
            _bInRewarded = true;
            // Lowers the music for the ad; actionForRewardDidClose raises the matching volume
            // event afterwards.
            CitrusEventManager.instance.Raise(new MusicVolumeEvent(0.5f, 0.5f));
            PolyBaseApi.showRewardAd(adId);
        }
        else 
        {
            // When no ad is ready, the caller still gets its skip event at once and the location
            // is reset.
            EarlyCloseVideoCallback();
        }
    }

    private void WatchVideoCallBack()
    {
        GameDebug.Log("You will get reward! Location is " + location);
        if (location == AdLocation.AddStamina)
        {
            int currentLife = UserItemManager.Instance.GetCount(UserItemManager.staminaId);
            int lifeMax = GameValueManager.Instance.GetValue((int)WaitMinEnum.StaminaMaxCount).Value;
            // With a maximum of 5, 3 lives gives 4 < 5 and the earn sound; 4 lives gives 5 and the
            // fill sound.
            if (currentLife + 1 < lifeMax)
            {
                GameSoundManager.Instance.PlaySFX(GameSoundManager.Instance.earnLifeSoundName);
            }
            else
            {
                GameSoundManager.Instance.PlaySFX(GameSoundManager.Instance.fillLifeSoundName);
            }
            UserItemManager.Instance.TryToAddStamina(1);
            CitrusEventManager.instance.Raise(new AdRestoreLifeFinishEvent());
        }
        else if (location == AdLocation.PlusFive)
        {
            CitrusEventManager.instance.Raise(new PlusFiveVideoEvent());
        }
        else if (location == AdLocation.CoinShop)
        {
            // A fixed grant of 20 of the diamondId item, also passed to ShowRewardEvent for
            // display.
            int coinCount = 20;

            UserItemManager.Instance.AddItem(UserItemManager.diamondId, coinCount, AnalysisConstant.ETrigger.AdReward.ToString());
            CitrusEventManager.instance.Raise(new ResourceUpdateEvent());
            CitrusEventManager.instance.Raise(new AdCoinShopFinishEvent());
            CitrusEventManager.instance.Raise(new ShowRewardEvent(UserItemManager.diamondId, coinCount));
        }
        else if (location == AdLocation.FreeSpin)
        {
            CitrusEventManager.instance.Raise(new FreeSpinEvent());
        }
        else if (location == AdLocation.FreePreItem)
        {
            CitrusEventManager.instance.Raise(new FreePreItemEvent());
        }
        else if (location == AdLocation.FreeCoin)
        {
            CitrusEventManager.instance.Raise(new FreeCoinEvent());
        }
        else if (location == AdLocation.FreeBooster)
        {
            CitrusEventManager.instance.Raise(new FreeBoosterEvent());
        }
        else if (location == AdLocation.ClawMachine)
        {
            CitrusEventManager.instance.Raise(new ClawMachineVideoEvent());
        }
        else if (location == AdLocation.FreeSkin)
        {
            CitrusEventManager.instance.Raise(new FreeSkinVideoEvent());
        }

        // Reset so that a later close with no new request grants nothing.
        location = AdLocation.None;
    }

    private void EarlyCloseVideoCallback()
    {
        GameDebug.Log("You close the video early! Location is " + location);
        if (location == AdLocation.PlusFive)
        {
            CitrusEventManager.instance.Raise(new PlusFiveVideoSkipEvent());
        }
        else if (location == AdLocation.CoinShop)
        {
            // The coin shop gets the same finish event as on success, but without the item grant.
            CitrusEventManager.instance.Raise(new AdCoinShopFinishEvent());
        }
        else if (location == AdLocation.AddStamina)
        {
            CitrusEventManager.instance.Raise(new AdRestoreLifeEarlyFinishEvent());
        }
        else if (location == AdLocation.FreeSpin)
        {
            CitrusEventManager.instance.Raise(new FreeSpinCloseEvent());
        }
        else if (location == AdLocation.FreePreItem)
        {
            CitrusEventManager.instance.Raise(new FreePreItemSkipEvent());
        }
        else if (location == AdLocation.FreeCoin)
        {
            CitrusEventManager.instance.Raise(new FreeCoinSkipEvent());
        }
        else if (location == AdLocation.FreeBooster)
        {
            CitrusEventManager.instance.Raise(new FreeBoosterSkipEvent());
        }
        else if (location == AdLocation.ClawMachine)
        {
            CitrusEventManager.instance.Raise(new ResetLottoryEvent());
        }
        else if (location == AdLocation.FreeSkin)
        {
            CitrusEventManager.instance.Raise(new FreeSkinVideoSkipEvent());
        }

        location = AdLocation.None;
    }

    public void ShowBanner()
    {
    }

    public void HideBanner()
    {

    }

    public void SwitchIAPStatus(bool bOn)
    {
        if (bOn)
        {
            _bInIAP = true;
            // Also cancels a pending crSwitchWithDelay, so an earlier switch-off cannot clear the
            // flag during this purchase.
            StopAllCoroutines();
        }
        else
        {
            // Interstitials stay blocked for 10 more seconds after the purchase flow ends.
            StartCoroutine(crSwitchWithDelay(10f));
        }
    }

    private IEnumerator crSwitchWithDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        _bInIAP = false;
    }

    /// <summary>
    /// Reads this ad id's A/B config on every call; TryToShowInterstitial takes cdSeconds and
    /// startLevel from it.
    /// </summary>
    public JSONObject GetAdsConfig(string adId)
    {
        string config = PolyBaseApi.getAbtConfig(adId);
        GameDebug.Log("AdId is " + adId + " and config is " + config);
        return new JSONObject(config);
    }
}
