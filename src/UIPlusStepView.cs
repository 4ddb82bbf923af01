/*
 * Runs the out-of-moves offer, where the player can pay diamonds, watch a rewarded ad or decline.
 * Show prices the offer from the PlusFiveCosts array by how many times moves were already bought,
 * and CanWatchVideo decides whether the ad option appears. The success paths all end in
 * FreeAddStep: AddStep paying directly, the retries after the diamond shop or pack sale closes,
 * and the ad reward event. FreeAddStep resumes play and clears bRefuseAddStep, while Close sets
 * it, and ShowEnd reads that flag to either resume, reopen the offer once more or end the game.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PelviRio;
using UnityEngine;
using UnityEngine.UI;

public class UIPlusStepView : UIMoveAnimationView
{
    public GameObject normalGroup;
    public GameObject discountGroup;
    public GameObject discountLabel;
    public GameObject adsGroup;
    public Text normalPrice;
    public Text originalPrice;
    public Text discountPrice;
    public Text currentDiamondText;
    public List<UIChickBadge> badges = new List<UIChickBadge>();

    public List<GameObject> descGroups;

    public Text totalSunText;

    public Text extraText;

    public Text NormalText;
    public Text ExtraText;

    public GameObject NormalTitle;
    public GameObject ExtraTitle;

    private int type;

    [SerializeField]
    private string SFXOnShowName;

    [SerializeField]
    private string SFXOnReturnToGameName;

    const string REWARD_STRING = "addStep_video";

    /// <summary>
    /// Diamond price of the current offer, set in Show and reused by AddStep and both post-close
    /// retry handlers, so Show must run before any of them.
    /// </summary>
    private int cost;
    private int normalCost;
    private int discountCost;

    // 如果是 true 則遊戲進入結算.
    private bool bRefuseAddStep;

    private bool bClose;

    void Awake()
    {
        normalCost = GameValueManager.Instance.GetValue(49).Value;
        discountCost = GameValueManager.Instance.GetValue(60).Value;

        originalPrice.text = normalCost.ToString();
        discountPrice.text = discountCost.ToString();

    }

    void Update()
    {
    }

    void OnEnable()
    {
        CitrusEventManager.instance.AddListener<PlusFiveVideoEvent>(OnPlusFiveVideoEvent, false);
        CitrusEventManager.instance.AddListener<ResourceUpdateEvent>(OnResourceUpdateEvent, false);
        CitrusEventManager.instance.AddListener<DiamondViewPostCloseEvent>(OnDiamondViewPostCloseEvent, false);
        CitrusEventManager.instance.AddListener<PackSalePostCloseEvent>(OnPackSalePostCloseEvent, false);
        CitrusEventManager.instance.AddListener<PlusFiveVideoSkipEvent>(OnPlusFiveVideoSkipEvent, false);
    }

    void OnDisable()
    {
        CitrusEventManager.instance.RemoveListener<PlusFiveVideoEvent>(OnPlusFiveVideoEvent);
        CitrusEventManager.instance.RemoveListener<ResourceUpdateEvent>(OnResourceUpdateEvent);
        CitrusEventManager.instance.RemoveListener<DiamondViewPostCloseEvent>(OnDiamondViewPostCloseEvent);
        CitrusEventManager.instance.RemoveListener<PackSalePostCloseEvent>(OnPackSalePostCloseEvent);
        CitrusEventManager.instance.RemoveListener<PlusFiveVideoSkipEvent>(OnPlusFiveVideoSkipEvent);
    }

    void OnResourceUpdateEvent(ResourceUpdateEvent e)
    {
        int currentDiamond = UserItemManager.Instance.GetCount(JellyData.Diamond);
        currentDiamondText.text = GameUtility.TransformToShorterForm(currentDiamond);
    }

    void OnPlusFiveVideoEvent(PlusFiveVideoEvent e)
    {
        FreeAddStep();
    }

    /// <summary>
    /// Runs whenever the diamond shop closes while this view is enabled, and retries the deduction
    /// of cost; if the player still lacks diamonds nothing happens and the offer stays open.
    /// </summary>
    void OnDiamondViewPostCloseEvent(DiamondViewPostCloseEvent e)
    {
        if (UserItemManager.Instance.TryRemoveItem(JellyData.Diamond, cost, AnalysisConstant.ETrigger.Step.ToString()))
        {
            GameMain.Instance.UsePlusFive();

            BIUtility.Instance.PlusStep(cost);

            FreeAddStep();
        }
    }

    /// <summary>
    /// Same retry after a pack sale closes, since the pack may have added enough diamonds.
    /// </summary>
    void OnPackSalePostCloseEvent(PackSalePostCloseEvent e)
    {
        if (UserItemManager.Instance.TryRemoveItem(JellyData.Diamond, cost, AnalysisConstant.ETrigger.Step.ToString()))
        {
            GameMain.Instance.UsePlusFive();

            BIUtility.Instance.PlusStep(cost);

            FreeAddStep();
        }
    }

    /// <summary>
    /// Resets bClose so one Close can run for this showing, then sets up badges, texts, price and
    /// the ad button; the experiment branch below can still switch the ad button off after
    /// canWatchVideo is computed.
    /// </summary>
    public override void Show()
    {
        bClose = false;

        GameSoundManager.Instance.PlaySFX(SFXOnShowName);

        base.Show();

        if (badges.Count > 0 && GameLevelManager.Instance.SpecialLevel == SpecialLevelType.SpecialLevelTypeChick)
        {
            // Example: a stored ticket count of 1 gives currentTicket 2, so badges 0 and 1 light
            // up, badge 1 animates and the medal-loss text is chosen; stored counts of 2 or more
            // all clamp to 3.
            int currentTicket = UserStatusManager.Instance.GetChickTicket() + 1; //  ${xx}/3 的顯示直覺方式。

            currentTicket = Mathf.Clamp(currentTicket, 1, 3);

            for (int i = 0; i < badges.Count; ++i)
            {
                badges [i].SetLightDark(currentTicket > i);
            }
            badges [currentTicket - 1].anim.enabled = true;

            if (currentTicket > 1)
            {
                extraText.text = " If you give up now, \nyou will lose <color=#FE69D6FF>1</color> medal!";
            }
            else
            {
                extraText.text = "If you give up now, you will\nstart from the first level\nafter waiting.";
            }
        }

        PelviRio.CitrusEventManager.instance.Raise(new MusicVolumeEvent(0.5f, 0.5f));

        var canWatchVideo = CanWatchVideo();

        NormalText.gameObject.SetActive(!GameMain.Instance.bDoublePlusFive);
        NormalTitle.SetActive(!GameMain.Instance.bDoublePlusFive);

        ExtraText.gameObject.SetActive(GameMain.Instance.bDoublePlusFive);
        ExtraTitle.SetActive(GameMain.Instance.bDoublePlusFive);

        //判斷是否是實驗組
        if (!GameMain.Instance.bDoublePlusFive)
        {
            normalGroup.SetActive(true);

            JSONObject adConfig = AdsUtility.Instance.GetAdsConfig(REWARD_STRING);

            if (adConfig.HasField("addStepTest"))
            {
                type = (int)adConfig.GetField("addStepTest").n;
            }

            // With addStepTest 1 and an ad available, the first offer hides the ad and sets
            // bDoublePlusFive. If declined, ShowEnd reopens the view, and that second Show finds
            // the flag set, shows the extra text, hides normalGroup, clears the flag and keeps
            // canWatchVideo, so the ad can appear. Declining again reaches ShowEnd with the flag
            // clear and ends the game.
            if (type == 1)
            {
                if (canWatchVideo)
                {
                    canWatchVideo = false;
                    GameMain.Instance.bDoublePlusFive = true;
                }
            }
        } else
        {
            GameMain.Instance.bDoublePlusFive = false;
            normalGroup.SetActive(false);
        }
        

        int plusFiveCount = GameMain.Instance.nPlusFiveCount;
        List<int> plusFiveCosts = (GameArrayManager.Instance.ArrayDic[EArrayDataType.PlusFiveCosts] as GameDataArray).Value;

        // The last entry is reused once the count passes the array: with three costs and a count
        // of 4, the price is the third cost.
        if (plusFiveCount >= plusFiveCosts.Count)
        {
            cost = plusFiveCosts[plusFiveCosts.Count - 1];
        } else
        {
            cost = plusFiveCosts[plusFiveCount];
        }

        int currentDiamond = UserItemManager.Instance.GetCount(JellyData.Diamond);
        currentDiamondText.text = GameUtility.TransformToShorterForm(currentDiamond);

        bool hasDiscountGroup = false;
        if (hasDiscountGroup)
        {
            cost = discountCost;
        }

        normalPrice.text = cost.ToString();

        discountGroup.SetActive(hasDiscountGroup);
        discountLabel.SetActive(hasDiscountGroup);

        adsGroup.SetActive(canWatchVideo);

        if (GameLevelManager.Instance.SpecialLevel == 1)
        {
            totalSunText.text = "x" + GameMain.Instance.Level.GameScore;
        }
    }

    public override void PostShow()
    {
        base.PostShow();
    }

    /// <summary>
    /// Declining path: marks the refusal so ShowEnd ends the game, and the bClose guard ignores
    /// repeated calls until the next Show.
    /// </summary>
    public override void Close()
    {
        if (!bClose)
        {
            bClose = true;

            bRefuseAddStep = true;

            UnityScene.GetCurrentScene().RemoveAllHilite();
            base.Close();
        }
    }

    public void AddStep()
    {
        if (UserItemManager.Instance.TryRemoveItem(JellyData.Diamond, cost, AnalysisConstant.ETrigger.Step.ToString()))
        {   
            GameMain.Instance.AddCoinCount(cost);

            GameMain.Instance.UsePlusFive();

            BIUtility.Instance.PlusStep(cost);

            FreeAddStep();

            Singleton<NetworkHost>.Instance.UploadAllUserData(false);
        }else
        {
            // On failure, marks the diamond status and sends the player to a pack sale or the
            // diamond shop; whichever one closes later triggers its post-close retry.
            UserStatusManager.currentDiamondStatus = UserStatusManager.DiamondStatus.plus_five;

            if (GamePackSaleManager.CanHavePack())
            {
                var pack = GamePackSaleManager.Instance.GetCurrentPackSale();

                // The pack is offered only if its first count covers the gap. Example: with cost
                // 10, 4 diamonds and a pack count of 8, 12 >= 10, so the pack sale shows;
                // otherwise the diamond shop does.
                if (pack != null && (pack.Counts[0] + UserItemManager.Instance.GetCount(JellyData.Diamond)) >= cost)
                {
                    CitrusEventManager.instance.Raise(new ShowPackSaleEvent(pack));
                    return;
                } 
            }

            CitrusEventManager.instance.Raise(new ShowDiamondEvent(false));
        }
    }

    /// <summary>
    /// bRefuseAddStep is cleared before base.Close, so ShowEnd takes the resume branch instead of
    /// ending the game; calling base.Close also skips this class's Close and the refusal flag it
    /// sets.
    /// </summary>
    void FreeAddStep()
    {
        bRefuseAddStep = false;

        CitrusEventManager.instance.Raise(new ResourceUpdateEvent());

        base.Close();

        GameMain.Instance.State = GameMain.GameState.Running;

        GameMain.Instance.AddMoveStep(-5);

        GameMain.Instance.AddPlusFiveCount();

        UnityScene.GetCurrentScene().RemoveAllHilite();

        GameSoundManager.Instance.PlaySFX(SFXOnReturnToGameName);
    }

    /// <summary>
    /// The ad timestamp and count are recorded before the ad is requested, so the cooldown and
    /// maxTimes limit apply even if the ad is skipped; buttons stay disabled until the reward or
    /// skip event arrives.
    /// </summary>
    public void WatchAd()
    {
        ToggleButtonActive(false);

        UserStatusManager.Instance.SetPlusFiveAdTicks(System.DateTime.Now.Ticks);

        UserStatusManager.Instance.SetPlusFiveAdCount(UserStatusManager.Instance.GetPlusFiveAdCount() + 1);

        AdsUtility.Instance.TryToShowRewarded(REWARD_STRING, AdsUtility.AdLocation.PlusFive);
    }

    /// <summary>
    /// Finishes the close. After a refusal it either reopens the offer once (bDoublePlusFive set)
    /// or reports the failure and sets GameOver; after a purchase or ad it restores music volume
    /// and clears bDoublePlusFive.
    /// </summary>
    public void ShowEnd()
    {
        if (bRefuseAddStep)
        {
            if (GameMain.Instance.bDoublePlusFive)
            {
                bRefuseAddStep = false;
                GameMain.Instance.PlusStepView.Show();
                return;
            }

            BIUtility.Instance.FailGame(0, GameMain.Instance.Level.GameScore, GameMain.Instance.Level.GetStarsNum(),
                GameMain.Instance.nPlusFiveCount, GameMain.Instance.nHammerUseCount,
                GameMain.Instance.Level.PlayerRoundCounter, GameMain.Instance.fTotalIAP, GameMain.Instance.fTotalCoinCost);

            GameMain.Instance.State = GameMain.GameState.GameOver;

            bRefuseAddStep = false;

        } else
        {
            GameSoundManager.Instance.PlayBGM(1f);
            GameMain.Instance.bDoublePlusFive = false;
        }

        base.PostClose();
    }

    /// <summary>
    /// Gates the ad offer on config field open (default 0, meaning off), a stored count below
    /// maxTimes (default 5), cdSeconds of cooldown (default 120) since the last ad, and finally ad
    /// availability.
    /// </summary>
    private bool CanWatchVideo()
    {
        JSONObject adConfig = AdsUtility.Instance.GetAdsConfig(REWARD_STRING);
        int open = 0;
        if (adConfig.HasField("open"))
        {
            open = (int)adConfig.GetField("open").n;
        }

        if (open == 0)
        {
            return false;
        }

        int maxTimes = 5;
        if (adConfig.HasField("maxTimes"))
        {
            maxTimes = (int)adConfig.GetField("maxTimes").n;
        }

        if (UserStatusManager.Instance.GetPlusFiveAdCount() >= maxTimes)
        {
            return false;
        }

        int cdSeconds = 120;
        if (adConfig.HasField("cdSeconds"))
        {
            cdSeconds = (int)adConfig.GetField("cdSeconds").n;
        }

        long lastTick = UserStatusManager.Instance.GetPlusFiveAdTicks();
        // Stored ticks are added to 1 January of year 1, which is tick zero, so a stored 0 yields
        // a time long past and the cooldown passes. Example: a last ad at 10:00:00 with 120
        // seconds allows the next from 10:02:00.
        DateTime lastTime = new DateTime(1, 1, 1);
        lastTime = lastTime.AddTicks(lastTick);

        lastTime = lastTime.AddSeconds(cdSeconds);
        // 还没到时间.
        if (lastTime.CompareTo(UnbiasedTime.Instance.Now()) > 0)
        {
            return false;
        }

       return AdsUtility.Instance.HaveRewarded();
    }

    /// <summary>
    /// After a skipped ad the buttons come back and the ad group is rechecked against the timestamp
    /// and count that WatchAd just stored.
    /// </summary>
    private void  OnPlusFiveVideoSkipEvent(PlusFiveVideoSkipEvent e)
    {
        ToggleButtonActive(true);
        adsGroup.SetActive(CanWatchVideo());
    }

}
