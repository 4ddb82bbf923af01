using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using PelviRio;
using UnityEngine;
using Facebook.Unity;

public class GameInitLoading : UnitySceneWithCommonPopups
{
    [SerializeField]
    GameObject             LoadingAnim;    // 动画
    [SerializeField]
    GameObject             LoadingInfo;    // 进度条

    [SerializeField]
    Button                 JumpToNextScene1;      // play level 1
    [SerializeField]
    Button                 JumpToNextScene2;
    Button                 JumpToNextScene;

    [SerializeField]
    Button                 SpecialLevelButton;
    [SerializeField]
    GameObject             SpecialLevelBanner;
    [SerializeField]
    GameObject             Content;

    [SerializeField]
    GameObject             LoadingBar;         // 加载显示条
    [SerializeField]
    GameObject             LoadingBG;

    [SerializeField]
    Text                   LoadingTxt;         // 加载文本

    [SerializeField]
    Text                   SpecialEventText;
    [SerializeField]
    GameObject             SpecialFinger;
    [SerializeField]
    RectTransform          ShopButton;
    [SerializeField]
    RectTransform          SettingButton;
    [SerializeField]
    RectTransform          TeamButton;

    [SerializeField]
    GameObject             SpinPrefab;

    [SerializeField]
    Animator               CountDown;
    [SerializeField]
    Text                   CountDownLabel;

    public UIPackSale      PackSaleButton;

    int popupLayerCount = 0;

    public UILoadingTheme loadingTheme;

    static GameInitLoading mSelf;

    public static GameInitLoading Instance
    {
        get
        {
            if (mSelf == null)
            {
                mSelf = GameObject.FindObjectOfType<GameInitLoading>();
            }
            return mSelf;
        }
    }

    public Transform                 root;
    public Transform                 matchWidthRoot;
    public List<GameObject>          prefabs;
    bool                             bPendingStart = false;

    [HideInInspector]
    public bool                      bDealingIAPs = false;

    [HideInInspector]
    public bool bRefuseRestoreByAd = false;

    GameObject                       _settingView;
    GameObject                       settingView
    {
        get
        {
            if (_settingView == null)
            {
                _settingView = GameAssetManager.LoadGameObject("UI/Menu/SettingView");
                _settingView.transform.SetParent(root, false);
            }
            return _settingView;
        }
    }

    GameObject                       _diamondView;
    GameObject                       diamondView
    {
        get
        {
            if (_diamondView == null || !PoolBoss.IsActive(_diamondView))
            {
                _diamondView = PoolManager.Spawn("DiamondView", Vector3.zero, Quaternion.identity).gameObject;
                _diamondView.transform.SetParent(root, false);
            }
            return _diamondView;
        }
    }

    GameObject                       _commonPopupView;
    GameObject                       commonPopupView
    {
        get
        {
            if (_commonPopupView == null || !PoolBoss.IsActive(_commonPopupView))
            {
                _commonPopupView = PoolManager.Spawn("CommonPopUpView", Vector3.zero, Quaternion.identity).gameObject;
                _commonPopupView.transform.SetParent(root, false);
            }
            return _commonPopupView;
        }
    }

    GameObject                       _restoreLifeView;
    GameObject                       restoreLifeView
    {
        get
        {
            if (_restoreLifeView == null || !PoolBoss.IsActive(_restoreLifeView))
            {
                _restoreLifeView = PoolManager.Spawn("RestoreLifeView", Vector3.zero, Quaternion.identity).gameObject;
                _restoreLifeView.transform.SetParent(root, false);
            }
            return _restoreLifeView;
        }
    }

    GameObject                       _finishAllLevelView;
    GameObject                       finishAllLevelView
    {
        get
        {
            if (_finishAllLevelView == null)
            {
                _finishAllLevelView = GameAssetManager.LoadGameObject("UI/Menu/FinishAllLevelView");
                _finishAllLevelView.transform.SetParent(root, false);
            }
            return _finishAllLevelView;
        }
    }

    GameObject                       _teamView;
    GameObject                       teamView
    {
        get
        {
            if (_teamView == null)
            {
                _teamView = GameAssetManager.LoadGameObject("UI/Menu/TeamView");
                _teamView.transform.SetParent(root, false);
            }
            return _teamView;
        }
    }

    GameObject                       _versionView;
    GameObject                       versionView
    {
        get
        {
            if (_versionView == null)
            {
                _versionView = GameAssetManager.LoadGameObject("UI/Menu/VersionView");
                _versionView.transform.SetParent(root, false);
            }
            return _versionView;
        }
    }

    GameObject                       _blockInputView;
    GameObject                       blockInputView
    {
        get
        {
            if (_blockInputView == null)
            {
                _blockInputView = GameAssetManager.LoadGameObject("UI/Menu/BlockInputShield");
                _blockInputView.transform.SetParent(root, false);
            }
            return _blockInputView;
        }
    }

    GameObject                       _inputView;
    GameObject                       inputView
    {
        get
        {
            if (_inputView == null)
            {
                _inputView = GameAssetManager.LoadGameObject("UI/Menu/InputView");
                _inputView.transform.SetParent(root, false);
            }
            return _inputView;
        }
    }

    GameObject                       _tipsView;
    GameObject                       tipsView
    {
        get
        {
            if(_tipsView == null)
            {
                _tipsView = GameAssetManager.LoadGameObject("UI/Menu/TipsView");
                _tipsView.transform.SetParent(root, false);
            }
            return _tipsView;
        }
    }

    GameObject                       _feedbackView;
    GameObject                       feedbackView
    {
        get
        {
            if (_feedbackView == null)
            {
                _feedbackView = GameAssetManager.LoadGameObject("UI/Menu/FeedbackView");
                _feedbackView.transform.SetParent(root, false);
            }
            return _feedbackView;
        }
    }

    GameObject                       _syncView;
    GameObject                       syncView
    {
        get
        {
            if (_syncView == null)
            {
                _syncView = GameAssetManager.LoadGameObject("UI/Menu/SyncView");
                _syncView.transform.SetParent(root, false);
            }
            return _syncView;
        }
    }

    GameObject                       _confirmationView;
    GameObject                       confirmationView
    {
        get
        {
            if (_confirmationView == null || !PoolBoss.IsActive(_confirmationView))
            {
                _confirmationView = PoolManager.Spawn("ConfirmationView", Vector3.zero, Quaternion.identity).gameObject;
                _confirmationView.transform.SetParent(root, false);
            }
            return _confirmationView;
        }
    }

    GameObject                       _welcomebackView;
    GameObject                       welcomebackView
    {
        get
        {
            if(_welcomebackView == null)
            {
                _welcomebackView = GameAssetManager.LoadGameObject("UI/Menu/WelcomebackView");
                _welcomebackView.transform.SetParent(root, false);
            }
            return _welcomebackView;
        }
    }

    GameObject                       _unlimitedView;
    GameObject                       unlimitedView
    {
        get
        {
            if (_unlimitedView == null)
            {
                _unlimitedView = GameAssetManager.LoadGameObject("UI/Menu/UnlimitedView");
                _unlimitedView.transform.SetParent(root, false);
                _unlimitedView.SetActive(false);
            }
            return _unlimitedView;
        }
    }

    GameObject                       _sunflowerEnterView;
    GameObject                       sunflowerEnterView
    {
        get
        {
            if(_sunflowerEnterView == null)
            {
                _sunflowerEnterView = GameAssetManager.LoadGameObject("UI/Menu/SunflowerEnterView");
                _sunflowerEnterView.transform.SetParent(root, false);
            }
            return _sunflowerEnterView;
        }
    }

    GameObject                       _chickEnterView;
    GameObject                       chickEnterView
    {
        get
        {
            if(_chickEnterView == null)
            {
                _chickEnterView = GameAssetManager.LoadGameObject("UI/Menu/ChickEnterView");
                _chickEnterView.transform.SetParent(root, false);
            }
            return _chickEnterView;
        }
    }

    GameObject                       _chickEnterCompleteView;
    GameObject                       chickEnterCompleteView
    {
        get
        {
            if (_chickEnterCompleteView == null)
            {
                _chickEnterCompleteView = GameAssetManager.LoadGameObject("UI/Menu/ChickEnterViewComplete");
                _chickEnterCompleteView.transform.SetParent(root, false);
            }
            return _chickEnterCompleteView;
        }
    }

    GameObject                       _restoreTicketView;
    GameObject                       restoreTicketView
    {
        get
        {
            if(_restoreTicketView == null)
            {
                _restoreTicketView = GameAssetManager.LoadGameObject("UI/Menu/RestoreTicketView");
                _restoreTicketView.transform.SetParent(root, false);
            }
            return _restoreTicketView;
        }
    }

    GameObject                       _restoreBadgeView;
    GameObject                       restoreBadgeView
    {
        get
        {
            if(_restoreBadgeView == null)
            {
                _restoreBadgeView = GameAssetManager.LoadGameObject("UI/Menu/RestoreBadgeView");
                _restoreBadgeView.transform.SetParent(root, false);
            }
            return _restoreBadgeView;
        }
    }

    GameObject                      _weeklyCardSaleView;
    GameObject                      weeklyCardSaleView
    {
        get
        {
            if(_weeklyCardSaleView == null)
            {
                _weeklyCardSaleView = GameAssetManager.LoadGameObject("UI/Menu/WeeklyCardSaleView");
                _weeklyCardSaleView.transform.SetParent(root, false);
                _weeklyCardSaleView.SetActive(false);
            }
            return _weeklyCardSaleView;
        }
    }

    GameObject                      _packSaleView;
    GameObject                      packSaleView
    {
        get
        {
            if(_packSaleView == null)
            {
                _packSaleView = GameAssetManager.LoadGameObject("UI/Menu/PackSaleView");
                _packSaleView.transform.SetParent(root, false);
                _packSaleView.SetActive(false);
            }
            return _packSaleView;
        }
    }

    GameObject                      _cardRewardView;
    GameObject                      cardRewardView
    {
        get
        {
            if(_cardRewardView == null)
            {
                _cardRewardView = GameAssetManager.LoadGameObject("UI/Menu/CardRewardView");
                _cardRewardView.transform.SetParent(root, false);
            }
            return _cardRewardView;
        }
    }

    GameObject                      _cardRenewView;
    GameObject                      cardRenewView
    {
        get
        {
            if(_cardRenewView == null)
            {
                _cardRenewView = GameAssetManager.LoadGameObject("UI/Menu/CardRenewView");
                _cardRenewView.transform.SetParent(root, false);
            }
            return _cardRenewView;
        }
    }

    GameObject                      _termsView;
    GameObject                      termsView
    {
        get
        {
            if(_termsView == null)
            {
                _termsView = GameAssetManager.LoadGameObject("UI/Menu/TermsView");
                _termsView.transform.SetParent(root, false);
            }
            return _termsView;
        }
    }

    GameObject                      _doubleCoinView;
    GameObject                      doubleCoinView
    {
        get
        {
            if(_doubleCoinView == null)
            {
                _doubleCoinView = GameAssetManager.LoadGameObject("UI/Menu/DoubleCoinView");
                _doubleCoinView.transform.SetParent(root, false);
            }
            return _doubleCoinView;
        }
    }

    GameObject                      _fbConnectView;
    GameObject                      fbConnectView
    {
        get
        {
            if(_fbConnectView == null)
            {
                _fbConnectView = GameAssetManager.LoadGameObject("UI/Menu/FBConnectView");
                _fbConnectView.transform.SetParent(root, false);
            }
            return _fbConnectView;
        }
    }

    GameObject                      _rewardView;
    GameObject                      rewardView
    {
        get
        {
            if(_rewardView == null)
            {
                _rewardView = GameAssetManager.LoadGameObject("UI/Menu/RewardView");
                _rewardView.transform.SetParent(root, false);
            }
            return _rewardView;
        }
    }

    GameObject                      _levelEnterView;
    GameObject                      levelEnterView
    {
        get
        {
            if(_levelEnterView == null)
            {
                _levelEnterView = GameAssetManager.LoadGameObject("UI/Menu/StartLevelView");
                _levelEnterView.transform.SetParent(root, false);
            }
            return _levelEnterView;
        }
    }

    GameObject                      _battleItemView;
    GameObject                      battleItemView
    {
        get
        {
            if(_battleItemView == null)
            {
                _battleItemView = GameAssetManager.LoadGameObject("UI/Menu/BattleItemPurchaseView");
                _battleItemView.transform.SetParent(root, false);
            }
            return _battleItemView;
        }
    }

    GameObject                      _loginBonusView;
    GameObject                      loginBonusView
    {
        get
        {
            if(_loginBonusView == null)
            {
                _loginBonusView = GameAssetManager.LoadGameObject("UI/Menu/LoginBonusView");
                _loginBonusView.transform.SetParent(root, false);
            }
            return _loginBonusView;
        }
    }

    GameObject                      _freeCoinView;
    GameObject                      freeCoinView
    {
        get
        {
            if(_freeCoinView == null)
            {
                _freeCoinView = GameAssetManager.LoadGameObject("UI/Menu/FreeCoinView");
                _freeCoinView.transform.SetParent(root, false);
            }
            return _freeCoinView;
        }
    }

    GameObject                      _countDownView;
    GameObject                      countDownView
    {
        get
        {
            if (_countDownView == null)
            {
                _countDownView = GameAssetManager.LoadGameObject("UI/Menu/CountDownView");
                _countDownView.transform.SetParent(root, false);
            }
            return _countDownView;
        }
    }
    
    bool                                    isFirstTime = true;
    readonly string _loadingText = "Loading";
   
    GameAssetManager.BundleLoadingState     _assetLoadState;
    const float LoadingTxtBarStep = 0.5f;
    float mLoadingTxtBarCounter = 0.0f;

    public bool     IsFirstTime()
    {
        return isFirstTime;
    }

    protected override void Awake()
    {
        Screen.fullScreen = true;
        isFirstTime = UserStatusManager.bFirstTimeInLoading;
        UserStatusManager.bFirstTimeInLoading = false;
        if(isFirstTime)
        {
            UPTraceAnalysisManager.TrackClickIconEnterApp();
            AppsFlyerTrackerManager.TrackAFClickIconEnterApp();
            for (int i = 0; i < prefabs.Count; i++)
            {
                GameObject.Instantiate(prefabs[i]);
            }
        }
        else
        {
            LoadingBG.SetActive(false);
        }
        base.Awake();

        float accurateScreenRatio = (float)(Screen.height) / Screen.width;
        if(accurateScreenRatio > 2.1f)
        {
            RectTransform contentRect = Content.GetComponent<RectTransform>();
            contentRect.sizeDelta = new Vector2(0.0f, -100.0f);
            contentRect.anchoredPosition = new Vector2(0.0f, -50.0f);
            ShopButton.anchoredPosition = new Vector2(0.0f, 150.0f);
            SettingButton.anchoredPosition = new Vector2(0.0f, 150.0f);
            TeamButton.anchoredPosition = new Vector2(0.0f, 150.0f);
        }

        UpdateImageQuality();
    }

    void Start()
    {
        AdsUtility.Instance.HideBanner();
        
        // reward
        RewardUtility.Instance.GetReward();
        
        UnityTimer.Start(this, 2.0f, delegate {

            // 开始加载资源， 一次性加载资源
            if (isFirstTime)
            {
                // 开始显示进度条
                LoadingBar.SetActive(true);
                LoadingTxt.gameObject.SetActive(true);

                BIUtility.Instance.StartLoading();

                GameAssetManager.Instance.StartDownloading();
            }

        });
        
        // update ui
        StartCoroutine(UpdateUI());
    }


    void OnEnable()
    {
        CitrusEventManager.instance.AddListener<FacebookLogInEvent>(OnFacebookLogInEvent);
        CitrusEventManager.instance.AddListener<FacebookLogOutEvent>(OnFacebookLogOutEvent);
        CitrusEventManager.instance.AddListener<ShowRewardEvent>(OnShowRewardEvent);
        CitrusEventManager.instance.AddListener<BlockUserInput>(OnBlockUserInput);
        CitrusEventManager.instance.AddListener<ShowDiamondEvent>(OnShowDiamondEvent);
        CitrusEventManager.instance.AddListener<RestoreLifePostCloseEvent>(OnRestoreLifePostCloseEvent);
        CitrusEventManager.instance.AddListener<ShowMessageEvent>(OnShowMessageEvent);
        CitrusEventManager.instance.AddListener<ShowFeedbackEvent>(OnShowFeedbackEvent);
        CitrusEventManager.instance.AddListener<DiamondPurchaseSucceedEvent>(OnDiamondPurchaseSucceedEvent);
        CitrusEventManager.instance.AddListener<ShowConfirmationEvent>(OnShowConfirmationEvent);
        CitrusEventManager.instance.AddListener<UpdateLevelEvent>(OnUpdateLevelEvent);
        CitrusEventManager.instance.AddListener<ShowWeeklyCardSaleEvent>(OnShowWeeklyCardSaleEvent);
        CitrusEventManager.instance.AddListener<ShowPackSaleEvent>(OnShowPackSaleEvent);
        CitrusEventManager.instance.AddListener<ShowCardRewardEvent>(OnShowCardRewardEvent);
        CitrusEventManager.instance.AddListener<CardRewardPostCloseEvent>(OnCardRewardPostCloseEvent);
        CitrusEventManager.instance.AddListener<FinishNoAdsPurchaseEvent>(OnFinishNoAdsPurchaseEvent);
        CitrusEventManager.instance.AddListener<UpdatePopupLayerCount>(OnUpdatePopupLayerCount);
        CitrusEventManager.instance.AddListener<ShowRewardViewEvent>(OnShowRewardViewEvent);
        CitrusEventManager.instance.AddListener<ShowUnlimitedViewEvent>(OnShowUnlimitedViewEvent);
        CitrusEventManager.instance.AddListener<CloseUnlimitedViewEvent>(OnCloseUnlimitedViewEvent);
        CitrusEventManager.instance.AddListener<UpdateTicketEvent>(OnUpdateTicketEvent);
        CitrusEventManager.instance.AddListener<ShowTermsView>(OnShowTermsView);
        CitrusEventManager.instance.AddListener<ShowInputViewEvent>(OnShowInputView);
        CitrusEventManager.instance.AddListener<ShowTipsViewEvent>(OnShowTipsViewEvent);
        CitrusEventManager.instance.AddListener<UpdatePackSaleEvent>(OnUpdatePackSaleEvent);
        CitrusEventManager.instance.AddListener<BattleItemViewShowEvent>(OnBattleItemViewShowEvent);
        CitrusEventManager.instance.AddListener<ShowAskForStaminaEvent>(OnShowAskForStaminaEvent);
    }

    void OnDisable()
    {
        CitrusEventManager.instance.RemoveListener<FacebookLogInEvent>(OnFacebookLogInEvent);
        CitrusEventManager.instance.RemoveListener<FacebookLogOutEvent>(OnFacebookLogOutEvent);
        CitrusEventManager.instance.RemoveListener<ShowRewardEvent>(OnShowRewardEvent);
        CitrusEventManager.instance.RemoveListener<BlockUserInput>(OnBlockUserInput);
        CitrusEventManager.instance.RemoveListener<ShowDiamondEvent>(OnShowDiamondEvent);
        CitrusEventManager.instance.RemoveListener<RestoreLifePostCloseEvent>(OnRestoreLifePostCloseEvent);
        CitrusEventManager.instance.RemoveListener<ShowMessageEvent>(OnShowMessageEvent);
        CitrusEventManager.instance.RemoveListener<ShowFeedbackEvent>(OnShowFeedbackEvent);
        CitrusEventManager.instance.RemoveListener<DiamondPurchaseSucceedEvent>(OnDiamondPurchaseSucceedEvent);
        CitrusEventManager.instance.RemoveListener<ShowConfirmationEvent>(OnShowConfirmationEvent);
        CitrusEventManager.instance.RemoveListener<UpdateLevelEvent>(OnUpdateLevelEvent);
        CitrusEventManager.instance.RemoveListener<ShowWeeklyCardSaleEvent>(OnShowWeeklyCardSaleEvent);
        CitrusEventManager.instance.RemoveListener<ShowPackSaleEvent>(OnShowPackSaleEvent);
        CitrusEventManager.instance.RemoveListener<ShowCardRewardEvent>(OnShowCardRewardEvent);
        CitrusEventManager.instance.RemoveListener<CardRewardPostCloseEvent>(OnCardRewardPostCloseEvent);
        CitrusEventManager.instance.RemoveListener<FinishNoAdsPurchaseEvent>(OnFinishNoAdsPurchaseEvent);
        CitrusEventManager.instance.RemoveListener<UpdatePopupLayerCount>(OnUpdatePopupLayerCount);
        CitrusEventManager.instance.RemoveListener<ShowRewardViewEvent>(OnShowRewardViewEvent);
        CitrusEventManager.instance.RemoveListener<ShowUnlimitedViewEvent>(OnShowUnlimitedViewEvent);
        CitrusEventManager.instance.RemoveListener<CloseUnlimitedViewEvent>(OnCloseUnlimitedViewEvent);
        CitrusEventManager.instance.RemoveListener<UpdateTicketEvent>(OnUpdateTicketEvent);
        CitrusEventManager.instance.RemoveListener<ShowTermsView>(OnShowTermsView);
        CitrusEventManager.instance.RemoveListener<ShowInputViewEvent>(OnShowInputView);
        CitrusEventManager.instance.RemoveListener<ShowTipsViewEvent>(OnShowTipsViewEvent);
        CitrusEventManager.instance.RemoveListener<UpdatePackSaleEvent>(OnUpdatePackSaleEvent);
        CitrusEventManager.instance.RemoveListener<BattleItemViewShowEvent>(OnBattleItemViewShowEvent);
        CitrusEventManager.instance.RemoveListener<ShowAskForStaminaEvent>(OnShowAskForStaminaEvent);
    }

    void UpdateImageQuality()
    {
        bool lowMemory = false;

#if UNITY_ANDROID
        int memorySize = SystemInfo.systemMemorySize;
        GameDebug.Log("ANDROID MEMORY SIZE: " + memorySize);
        if (memorySize < 300)
        {
            lowMemory = true;
        }
#elif UNITY_IPHONE
        UnityEngine.iOS.DeviceGeneration generation = UnityEngine.iOS.Device.generation;
        iPhoneDevice device = GDEDataManager.GetiPhoneDeviceByDevGeneration(generation);
        if (device != null)
        {
            if(device.memory < 2048)
            {
                lowMemory = true;
            }
        }
#endif
        GameUtility.isLowMemory = lowMemory;
    }


    void Update()
    {
        if(!isFirstTime)
        {
            return;
        }

        _assetLoadState = GameAssetManager.Instance.GetBundleLoadingState();
        if (LoadingBar.activeSelf && _assetLoadState != GameAssetManager.BundleLoadingState.Done)
        {
            if (_assetLoadState != GameAssetManager.BundleLoadingState.Done)
            {
                if (mLoadingTxtBarCounter > LoadingTxtBarStep * 3)
                {
                    mLoadingTxtBarCounter = 0;
                }
                else if (mLoadingTxtBarCounter > LoadingTxtBarStep * 2)
                {
                    LoadingTxt.text = _loadingText + " . . .";
                }
                else if (mLoadingTxtBarCounter > LoadingTxtBarStep)
                {
                    LoadingTxt.text = _loadingText + " . .";
                }
                else
                {
                    LoadingTxt.text = _loadingText + " .";
                }
            }
            else
            {
                LoadingTxt.text = _loadingText;
            }
            mLoadingTxtBarCounter += Time.deltaTime;
        }
    }

    void OnUpdatePopupLayerCount(UpdatePopupLayerCount e)
    {
        popupLayerCount += e.changeValue;
        if (popupLayerCount < 0)
        {
            popupLayerCount = 0;
        }
        if (popupLayerCount == 0)
        {
            CitrusEventManager.instance.Raise(new ShowFaceBookLikeButtonEvent());
        }
        else
        {
            CitrusEventManager.instance.Raise(new HideFaceBookLikeButtonEvent(0.0f));
        }
    }

    void OnShowRewardViewEvent(ShowRewardViewEvent e)
    {
        UIRewardView view = rewardView.GetComponent<UIRewardView>();
        view.Setup(e.rewardList);
        view.Show();
    }

    void OnShowUnlimitedViewEvent(ShowUnlimitedViewEvent e)
    {
        UIUnlimitedView view = unlimitedView.GetComponent<UIUnlimitedView>();
        view.Setup(e.hours);
        view.Show();
    }

    void OnShowInputView(ShowInputViewEvent e)
    {
        UIInputView view = inputView.GetComponent<UIInputView>();
        view.Setup(e.callback, e.placeholder, e.charLimit);
        view.Show();
    }

    void OnShowTipsViewEvent(ShowTipsViewEvent e)
    {
        UITipView view = tipsView.GetComponent<UITipView>();
        view.SetupInformation(e.message, e.callback);
        view.Show();
    }

    void OnUpdateTicketEvent(UpdateTicketEvent e)
    {
        UpdateTicket();
    }

    public override bool HaveRewardView()
    {
        return rewardView.activeSelf;
    }

    IEnumerator UpdateUI()
    {
        // add object
        if (isFirstTime)
        {
            while (!GameAssetManager.Instance.IsDownloadEnd())
            {
                yield return null;
            }
            
            // data init
            GDEDataManagerEx.InitData("assets/abbundlesource/gde_data");
            
            UserItemManager.Instance.ForceRefresh();
            UserStatusManager.Instance.RefreshStatus();

            UserStatusManager.Instance.CheckLogin();

            GameUpdateMain UpdateMain = GameUpdateMain.Instance;
            yield return new WaitForSeconds(0.2f);

            NetworkHost.Instance.Init();
            yield return new WaitForSeconds(0.2f);
            
            foreach (var prefab in Pools)
            {
                PoolManager.Init(prefab);
                yield return new WaitForSeconds(0.2f);
            }

            while (!FB.IsInitialized)
            {
                yield return null;
            }

            {
                DateTime unbiasedTime = UnbiasedTime.Instance.Now();
                
                GameLevelManager.Instance.IsInEvent = GameUtility.IsInEventTime(unbiasedTime);
                UserStatusManager.Instance.UpdateEvent(unbiasedTime);
                GameLevelManager.Instance.EventLeftDays = GameUtility.GetEventLeftDays();
            }
            {
                DateTime unbiasedTime = UnbiasedTime.Instance.Now();
                int currentDayOfWeek = (int)unbiasedTime.DayOfWeek;
                GameLevelManager.Instance.IsInWeekEnd = (currentDayOfWeek == 0 || currentDayOfWeek == 6);
            }
        }
        UpdateTicket();

        if (isFirstTime)
        {
            UserStatusManager.Instance.SetLastLoginTick(UnbiasedTime.Instance.Now().Ticks);
            BIUtility.Instance.EndLoading();
        }

        ShowGameStart();
    }

    void UpdateTicket()
    {
        int ticket = UserStatusManager.Instance.GetChickTicket();

        SpecialEventText.text = Mathf.Max(ticket, 0).ToString();
        TryToShowFinger();
    }

    void ShowGameStart()
    {
        int level = UserStatusManager.Instance.GetClearedLevel();
        JumpToNextScene = level == 0 ? JumpToNextScene1 : JumpToNextScene2;
        JumpToNextScene1.onClick.AddListener(delegate
        {
            UPTraceAnalysisManager.TrackClickInteractionIcon(AnalysisConstant.EInteractionIcon.MainLevel);
            AppsFlyerTrackerManager.TrackAFClickInteractionIcon(AnalysisConstant.EInteractionIcon.MainLevel);
            OnStartLevel();
        });
        JumpToNextScene2.onClick.AddListener(delegate 
        {
            UPTraceAnalysisManager.TrackClickInteractionIcon(AnalysisConstant.EInteractionIcon.MainLevel);
            AppsFlyerTrackerManager.TrackAFClickInteractionIcon(AnalysisConstant.EInteractionIcon.MainLevel);
            OnStartLevel();
        });
        UpdatePlayLabel(level);
        SpecialFinger.SetActive(false);

        if (GameLevelManager.Instance.IsInEvent)
        {
            Content.GetComponent<Animator>().SetTrigger("Appear_2");
        }
        else
        {
            Content.GetComponent<Animator>().SetTrigger("Appear");
        }
        PelviRio.Singleton<UnityTimer>.Instance.StartTimer(1.5f, delegate
        {
            TryToShowFinger();
        });
        loadingTheme.SetThemeTrigger("Appear");

        GameSoundManager.Instance.PlayBGM();

        Content.SetActive(true);
        JumpToNextScene.gameObject.SetActive(true);

        JumpToNextScene1.enabled = false;
        JumpToNextScene2.enabled = false;

        UnityTimer.Start(this, 2.2f, delegate
        {
            StartCoroutine(crProcessPopups());
        });
    }

    void TryToShowFinger()
    {
        bool bExistChick = (UserStatusManager.Instance.GetChickTicket() > 0);
        bool bFinishedChick = (UserStatusManager.Instance.GetChickProgress() >= 6);

        int level = UserStatusManager.Instance.GetClearedLevel();

        if (bExistChick && !bFinishedChick && level >= GameValueManager.Instance.GetValue(114).Value)
        {
            SpecialFinger.SetActive(true);
        }
        else
        {
            SpecialFinger.SetActive(false);
        }
    }

    public void ResetThemeTrigger()
    {
        loadingTheme.SetThemeTrigger("Appear");
    }

    void OnUpdateLevelEvent(UpdateLevelEvent e)
    {
        int level = UserStatusManager.Instance.GetClearedLevel();
        UpdatePlayLabel(level);

        TryToShowFinger();
    }
    
    void UpdatePlayLabel(int clearedLevel)
    {
        JumpToNextScene = clearedLevel == 0 ? JumpToNextScene1 : JumpToNextScene2;
        JumpToNextScene1.gameObject.SetActive(clearedLevel == 0);
        JumpToNextScene2.gameObject.SetActive(clearedLevel > 0);

        JumpToNextScene2.GetComponentInChildren<Text>().text = "Level " + (clearedLevel + 1);
        SpecialLevelButton.gameObject.SetActive(GameLevelManager.Instance.IsInEvent);
        SpecialLevelBanner.gameObject.SetActive(GameLevelManager.Instance.IsInEvent && UserStatusManager.Instance.GetChickProgress() < 6);
    }

    IEnumerator crProcessClaimPackage(int rewardIndex, string text)
    {
        List<int> rewards = GameArrayManager.Instance.GetWelcomeBackReward(rewardIndex);
        
        BIUtility.Instance.GetBackRewards(text, rewards[1], rewards[0], rewards[2], rewards[3]);

        UserItemManager.Instance.AddItem(UserItemManager.diamondId, rewards[0], AnalysisConstant.ETrigger.WelcomeBackReward.ToString());
        UserItemManager.Instance.AddItem(UserItemManager.hammerId, rewards[1], AnalysisConstant.ETrigger.WelcomeBackReward.ToString());
        UserItemManager.Instance.AddItem(UserItemManager.staminaId, rewards[2], AnalysisConstant.ETrigger.WelcomeBackReward.ToString());
        UserStatusManager.Instance.AddUnlimited(rewards[3] * 60);
        CitrusEventManager.instance.Raise(new ResourceUpdateEvent());

        {
            UIWelcomebackView      welcomeBack    = welcomebackView.GetComponent<UIWelcomebackView>();
            welcomeBack.Setup(rewards);
            welcomeBack.Show();

            while (welcomebackView.activeSelf)
            {
                yield return null;
            }
        }

        if (rewards[3] > 0)
        {
            UIUnlimitedView         unlimited      = unlimitedView.GetComponent<UIUnlimitedView>();
            unlimited.Setup(rewards[3]);
            unlimited.Show();

            while (unlimitedView.activeSelf)
            {
                yield return null;
            }
        }

        yield return new WaitForSeconds(0.5f);
    }

    
    IEnumerator crProcessPopups()
    {
        UpdateCountDown(true);
        StartCoroutine(crUpdateCountDownLabel());
        StartToUpdatePackSale();

        UserStatusManager.Instance.CheckChickTicketRefresh();
        GameLevelManager.Instance.SpecialLevel = SpecialLevelType.SpecialLevelTypeEmpty;
        
        yield return null;

        {
            string appVersion      = Application.version;
        }

        // welcome back
        {
            long lastPlayTick           = UserStatusManager.Instance.GetLastPlayTick();

            DateTime unbiasedTime       = UnbiasedTime.Instance.Now();

            DateTime lastLoginTick      = DateTime.MinValue.AddTicks(lastPlayTick);

            UserStatusManager.Instance.SetLastPlayTick(unbiasedTime.Ticks);

            if (unbiasedTime.Hour >= 21 || (unbiasedTime.Hour == 20 && unbiasedTime.Minute >= 30))
            {
                if (lastLoginTick.Year != unbiasedTime.Year || lastLoginTick.DayOfYear != unbiasedTime.DayOfYear)
                {
                    BIUtility.Instance.NotifBonus();
                }
            }


            while (UserSocialManager.Instance.SocialSave.VerityIAPDic.Count > 0)
            {
                IAPData firstData = null;
                foreach(string key in UserSocialManager.Instance.SocialSave.VerityIAPDic.Keys)
                {
                    firstData = UserSocialManager.Instance.SocialSave.VerityIAPDic[key];
                    break;
                }
                    
                {
                    if(firstData.State != IAPData.IAPState.FinishPurchase && firstData.State != IAPData.IAPState.BeginVerify)
                    {
                        UserSocialManager.Instance.SocialSave.VerityIAPDic.Remove(firstData.Receipt);
                    }
                    else if(firstData.tokens.Count == 0)
                    {
                        UserSocialManager.Instance.SocialSave.VerityIAPDic.Remove(firstData.Receipt);
                    }
                    else if(firstData.ItemID == "600162.com.candy.cube.blast.removeads.199" && UserStatusManager.Instance.GetNoAdsPurchase() > 0)
                    {
                        UserSocialManager.Instance.SocialSave.VerityIAPDic.Remove(firstData.Receipt);
                    }
                    else if(firstData.ItemID == "600162.renewweeklycard" && NetworkHost.Instance.iapController.bInSubscription)
                    {
                        UserSocialManager.Instance.SocialSave.VerityIAPDic.Remove(firstData.Receipt);
                    }
                    else
                    {
                        GameDebug.Log("I am dealing with one unfinished IAP");
                        CitrusEventManager.instance.Raise(new BlockUserInput(true, true));
                        bDealingIAPs = true;

                        NetworkHost.Instance.currentReceiptID = firstData.Receipt;
                        StartCoroutine(UserSocialManager.Instance.crVerify(firstData.Receipt, firstData.tokens, firstData.ItemID));
                        while (firstData.State == IAPData.IAPState.FinishPurchase || firstData.State == IAPData.IAPState.BeginVerify)
                        {
                            yield return null;
                        }
                        UserSocialManager.Instance.SocialSave.VerityIAPDic.Remove(firstData.Receipt);
                        while (bDealingIAPs)
                        {
                            yield return null;
                        }
                    }
                }
            }
            
            UserSocialManager.Instance.SocialSave.Save();

            {
                int ratingReward = (int)UserStatusManager.Instance.GetRatingReward();
                if (ratingReward > 0)
                {
                    UserStatusManager.Instance.SetRatingReward(0);
                    UserItemManager.Instance.AddItem(UserItemManager.diamondId, ratingReward, AnalysisConstant.ETrigger.RatingReward.ToString());
                    CitrusEventManager.instance.Raise(new ResourceUpdateEvent());
                }

                int likeReward = (int)UserStatusManager.Instance.GetFBLikeReward();
                if (likeReward > 0)
                {
                    UserStatusManager.Instance.SetFBLikeReward(0);
                    UserItemManager.Instance.AddItem(UserItemManager.diamondId, likeReward, AnalysisConstant.ETrigger.FBLikeReward.ToString());
                    CitrusEventManager.instance.Raise(new ResourceUpdateEvent());
                }

                if (UserStatusManager.Instance.FBIdExsits())
                {
                    CitrusEventManager.instance.Raise(new BlockUserInput(true, true));
                    while (!NetworkHost.Instance.HaveFetchedData())
                    {
                        GameDebug.Log("I am waiting for the data");
                        yield return null;
                    }
                    CitrusEventManager.instance.Raise(new BlockUserInput(false, true));
                }
            }

            if (NetworkHost.Instance.HaveRemoteData())
            {
                NetworkHost.Instance.AutoChooseData();
            }

            if (lastPlayTick > 0)
            {
                DateTime lastDay = new DateTime(lastLoginTick.Year, lastLoginTick.Month, lastLoginTick.Day);
                if (lastDay.AddDays(8).CompareTo(unbiasedTime) < 0)
                {
                    GameDebug.Log("You claim 7");
                    UserStatusManager.Instance.SetClaimPackage7(1);
                    yield return StartCoroutine(crProcessClaimPackage(8, "gift_back_7"));
                }
                else if (lastDay.AddDays(6).CompareTo(unbiasedTime) < 0)
                {
                    GameDebug.Log("You claim 5");
                    UserStatusManager.Instance.SetClaimPackage5(1);
                    yield return StartCoroutine(crProcessClaimPackage(7, "gift_back_5"));
                }
                else if (lastDay.AddDays(4).CompareTo(unbiasedTime) < 0)
                {
                    GameDebug.Log("You claim 3");
                    UserStatusManager.Instance.SetClaimPackage3(1);
                    yield return StartCoroutine(crProcessClaimPackage(6, "gift_back_3"));
                }
            }
        }

        // daily bonus
        {
            long savedLoginDays = UserStatusManager.Instance.GetLastDailyBonusDays();
            int currentLoginDays = UserStatusManager.Instance.GetAccumulateLogin();

            if (currentLoginDays != savedLoginDays && UserStatusManager.Instance.GetClearedLevel() >= 10)
            {
                UserStatusManager.Instance.SetLastDailyBonusDays(currentLoginDays);

                int rewardIndex = (currentLoginDays - 1) % 7;
                GameDataLoginBonus bonus        = GameLoginBonusManager.Instance.BonusDic[rewardIndex] as GameDataLoginBonus;
                UILoginBonusView view           = loginBonusView.GetComponent<UILoginBonusView>();
                view.Init(bonus.RewardIds.ToArray(), bonus.RewardCounts.ToArray(), rewardIndex + 1);
                view.Show();

                for(int i = 0; i < bonus.RewardIds.Count; ++i)
                {
                    if(bonus.RewardIds[i] == UserItemManager.infiniteId)
                    {
                        UserStatusManager.Instance.AddUnlimited(bonus.RewardCounts[i]);
                    }
                    else
                    {
                        UserItemManager.Instance.AddItem(bonus.RewardIds[i], bonus.RewardCounts[i], AnalysisConstant.ETrigger.LoginReward.ToString());
                    }
                }
                
                CitrusEventManager.instance.Raise(new ResourceUpdateEvent());

                while (loginBonusView.activeSelf)
                {
                    yield return null;
                }

                if (CanWatchAd())
                {
                    UIFreeCoinView coinView = freeCoinView.GetComponent<UIFreeCoinView>();
                    coinView.Show();
                    while (freeCoinView.activeSelf)
                    {
                        yield return null;
                    }
                }
            }
        }
        
        yield return StartCoroutine(UserSocialManager.Instance.crExecuteWeeklyCardInstantReward());
        long days1                      = GameUtility.CalculateTheDayAfterTick(UserStatusManager.Instance.GetWeeklyCardTick1(), UnbiasedTime.Instance.Now());
        long days2                      = GameUtility.CalculateTheDayAfterTick(UserStatusManager.Instance.GetWeeklyCardTick2(), UnbiasedTime.Instance.Now());
        long days                       = (UserStatusManager.Instance.GetWeeklyCardType() == 1) ? days1 : days2;
        string iapProductId             = (UserStatusManager.Instance.GetWeeklyCardType() == 1) ? "600162.renewweeklycard" : "600162.weeklycard";
        bool bHaveIAPProduct            = (NetworkHost.Instance.iapController.GetProductById(iapProductId) != null);
        
        if (days1 >= 1 && days1 <= 7 && UserStatusManager.Instance.GetWeeklyCardStatus1() == 0)
        {
            UserItemManager.Instance.AddItem(UserItemManager.diamondId, 100, AnalysisConstant.ETrigger.WeeklyCard.ToString());
            UserStatusManager.Instance.SetWeeklyCardStatus1(1);

            CitrusEventManager.instance.Raise(new ResourceUpdateEvent());
            CitrusEventManager.instance.Raise(new ShowCardRewardEvent((int)days1));

            while (cardRewardView.activeSelf)
            {
                yield return null;
            }
        }
        if (days2 >= 1 && days2 <= 7 && UserStatusManager.Instance.GetWeeklyCardStatus2() == 0)
        {
            UserItemManager.Instance.AddItem(UserItemManager.diamondId, 100, AnalysisConstant.ETrigger.WeeklyCard.ToString());
            UserStatusManager.Instance.SetWeeklyCardStatus2(1);

            CitrusEventManager.instance.Raise(new ResourceUpdateEvent());
            CitrusEventManager.instance.Raise(new ShowCardRewardEvent((int)days2));

            while (cardRewardView.activeSelf)
            {
                yield return null;
            }
        }

        {
            bool bHaveSale = false;

            int clearedLevel = UserStatusManager.Instance.GetClearedLevel();
            int minLevel = (GameArrayManager.Instance.ArrayDic[4] as GameDataArray).Value[0];

            {
                int minFBLevel = (GameArrayManager.Instance.ArrayDic[5] as GameDataArray).Value[0];
                if (!FB.IsLoggedIn && UserStatusManager.Instance.GetFacebookReward() == 0 &&
                    clearedLevel >= minFBLevel && UserStatusManager.Instance.GetFacebookConnectTime() == 0)
                {
                    UserStatusManager.Instance.SetFacebookConnectTime(1);
                    fbConnectView.GetComponent<UIFBConnectView>().Show();
                    while (fbConnectView.activeSelf)
                    {
                        yield return null;
                    }
                }
            }
        }



        {
            List<RewardList> list = UserStatusManager.Instance.GetRewardList();
            while (list.Count > 0)
            {
                RewardList reward = list[0];
                int unlimitedTime = 0;
                int hammerCount = 0;
                int coinCount = 0;
                int lifeCount = 0;
                for (int i = 0; i < reward.list.Count; ++i)
                {
                    if (reward.list[i].type == GiftType.UnlimitedLive)
                    {
                        unlimitedTime += reward.list[i].value;
                    }

                    if (reward.list[i].type == GiftType.Hammers)
                    {
                        hammerCount += reward.list[i].value;
                    }

                    if (reward.list[i].type == GiftType.Coins)
                    {
                        coinCount += reward.list[i].value;
                    }

                    if (reward.list[i].type == GiftType.Lives)
                    {
                        lifeCount += reward.list[i].value;
                    }
                    UserItemManager.Instance.AddReward(reward.list[i]);
                }
                CitrusEventManager.instance.Raise(new ResourceUpdateEvent());

                BIUtility.Instance.GetLinkRewards(hammerCount, coinCount, lifeCount, unlimitedTime);

                {
                    rewardView.GetComponent<UIRewardView>().Setup(reward);
                    rewardView.GetComponent<UIRewardView>().Show();

                    while (rewardView.activeSelf)
                    {
                        yield return null;
                    }
                }

                if (unlimitedTime > 0)
                {
                    UIUnlimitedView         unlimited      = unlimitedView.GetComponent<UIUnlimitedView>();
                    unlimited.Setup(unlimitedTime);
                    unlimited.Show();

                    while (unlimitedView.activeSelf)
                    {
                        yield return null;
                    }
                }

                yield return new WaitForSeconds(0.5f);
                list.RemoveAt(0);
                UserStatusManager.Instance.SaveData();
            }
        }


        JumpToNextScene1.enabled = true;
        JumpToNextScene2.enabled = true;
    }


    void OnShowConfirmationEvent(ShowConfirmationEvent e)
    {
        confirmationView.GetComponent<UIConfirmation>().SetupInformation(e.info, e.yesCallback, e.type);
        confirmationView.GetComponent<UIConfirmation>().CommonPopupShow();
    }

    void OnShowTermsView(ShowTermsView e)
    {
        termsView.GetComponent<UITermsView>().Show();
    }

    void OnCardRewardPostCloseEvent(CardRewardPostCloseEvent e)
    {
        bDealingIAPs = false;
    }

    void OnFinishNoAdsPurchaseEvent(FinishNoAdsPurchaseEvent e)
    {
        bDealingIAPs = false;
    }

    void OnCloseUnlimitedViewEvent(CloseUnlimitedViewEvent e)
    {
        bDealingIAPs = false;
    }

    void OnShowWeeklyCardSaleEvent(ShowWeeklyCardSaleEvent e)
    {
        ShowWeeklyCardSaleView(e.currentMode);
    }

    void OnShowPackSaleEvent(ShowPackSaleEvent e)
    {
        ShowPackSaleView(e.currentSale);
    }

    void OnBattleItemViewShowEvent(BattleItemViewShowEvent e)
    {
        UIBattleItemView view = battleItemView.GetComponent<UIBattleItemView>();
        view.UpdateInformation(e.itemId);
        view.Show();
    }

    void OnShowCardRewardEvent(ShowCardRewardEvent e)
    {
        UICardRewardView view = cardRewardView.GetComponent<UICardRewardView>();
        view.Setup(e.Days);
        view.Show();
    }

    void OnDiamondPurchaseSucceedEvent(DiamondPurchaseSucceedEvent e)
    {
        if (!bDealingIAPs)
        {
            return;
        }

        StartCoroutine(crProcessDelayDiamonds(e.bUnlimited, e.purchasePrice));
    }

    IEnumerator crProcessDelayDiamonds(bool bWithUnlimitedLife, int price)
    {
        CitrusEventManager.instance.Raise(new ShowRewardEvent(UserItemManager.diamondId, price));
        while (UnityScene.GetCurrentSceneWithCommonPopups().HaveMessage())
        {
            yield return null;
        }
        if (bWithUnlimitedLife)
        {
            CitrusEventManager.instance.Raise(new ShowMessageEvent("Unlimited_Life_Notice"));
            while (UnityScene.GetCurrentSceneWithCommonPopups().HaveMessage())
            {
                yield return null;
            }
        }


        bDealingIAPs = false;
    }

    void OnFacebookLogInEvent(FacebookLogInEvent e)
    {
    }

    void OnFacebookLogOutEvent(FacebookLogOutEvent e)
    {
    }

    /// <summary>
    /// The lives view asks friends for lives: the friend help view opens in its lives mode.
    /// </summary>
    void OnShowAskForStaminaEvent(ShowAskForStaminaEvent e)
    {
        UIFriendHelpView view = PoolManager.Spawn("FriendHelpView", Vector3.zero, Quaternion.identity).GetComponent<UIFriendHelpView>();
        view.transform.SetParent(root, false);
        view.UpdateWithMode(UIFriendHelpView.FriendHelpMode.AskForStamina);
        view.CommonPopupShow();
    }

    public void ShowDiamondView()
    {
        UIDiamondView view = diamondView.GetComponent<UIDiamondView>();
        view.CommonPopupShow();

        BIUtility.Instance.LinkIAP();
    }

    public void ShowSyncView()
    {
        UISyncView view = syncView.GetComponent<UISyncView>();
        view.UpdateInformation();
        view.Show();
    }

    public void ShowWeeklyCardSaleView(UIWeeklyCardSaleView.ViewMode mode)
    {
        UIWeeklyCardSaleView view = weeklyCardSaleView.GetComponent<UIWeeklyCardSaleView>();
        view.SetupView(mode);
        view.Show();
    }

    public void ShowPackSaleView(GameDataPackSale sale)
    {
        UIPackSaleView view = packSaleView.GetComponent<UIPackSaleView>();
        view.SetUp(sale);
        view.Show();
    }

    public bool HaveSyncView()
    {
        return syncView.activeSelf;
    }

    public void PressTopDiamond()
    {
        UPTraceAnalysisManager.TrackClickInteractionIcon(AnalysisConstant.EInteractionIcon.TopDiamondCoin);
        AppsFlyerTrackerManager.TrackAFClickInteractionIcon(AnalysisConstant.EInteractionIcon.TopDiamondCoin);
        UserStatusManager.currentDiamondStatus = UserStatusManager.DiamondStatus.buy_gems;
        ShowDiamondView();
    }

    public void PressShopDiamond()
    {
        UPTraceAnalysisManager.TrackClickInteractionIcon(AnalysisConstant.EInteractionIcon.ShopDiamond);
        AppsFlyerTrackerManager.TrackAFClickInteractionIcon(AnalysisConstant.EInteractionIcon.ShopDiamond);
        UserStatusManager.currentDiamondStatus = UserStatusManager.DiamondStatus.store;
        ShowDiamondView();
    }

    public void ShowSettingView()
    {
        UPTraceAnalysisManager.TrackClickInteractionIcon(AnalysisConstant.EInteractionIcon.MainSetting);
        AppsFlyerTrackerManager.TrackAFClickInteractionIcon(AnalysisConstant.EInteractionIcon.MainSetting);
        settingView.GetComponent<UISettingView>().Show();
    }

    public void ShowRestoreLifeView(bool bAds)
    {
        UPTraceAnalysisManager.TrackClickInteractionIcon(AnalysisConstant.EInteractionIcon.MainLife);
        AppsFlyerTrackerManager.TrackAFClickInteractionIcon(AnalysisConstant.EInteractionIcon.MainLife);
        UIRestoreLifeView view = restoreLifeView.GetComponent<UIRestoreLifeView>();
        view.CommonPopupShow();
        view.Setup(bAds && !bRefuseRestoreByAd);
        view.SetLocation((!bAds)?("login_page"):("login_play"));
    }

    void OnShowRewardEvent(ShowRewardEvent e)
    {
        commonPopupView.GetComponent<UICommonPopup>().ShowReward(e.ItemIds, e.ItemCounts, 0);
    }

    public override bool HaveMessage()
    {
        if (_commonPopupView != null && PoolBoss.IsActive(_commonPopupView) == true)
        {
            return true;
        }
        return false;
    }

    void OnBlockUserInput(BlockUserInput e)
    {
        if (e.bBlockInput)
        {
            CitrusEventManager.instance.Raise(new UpdatePopupLayerCount(1));
        }
        else
        {
            CitrusEventManager.instance.Raise(new UpdatePopupLayerCount(-1));
        }
        blockInputView.SetActive(e.bBlockInput);
        for (int i = 0; i < blockInputView.transform.childCount; ++i)
        {
            blockInputView.transform.GetChild(i).gameObject.SetActive(e.bImage);
        }
    }

    void OnShowDiamondEvent(ShowDiamondEvent e)
    {
        ShowDiamondView();
    }

    void OnShowMessageEvent(ShowMessageEvent e)
    {
        commonPopupView.GetComponent<UICommonPopup>().ShowText(e.message, e.extra);
    }


    void ChangeMusic()
    {
        GameSoundManager.Instance.StopBGM();
        GameSoundManager.Instance.StopAllCoroutines();
        GameSoundManager.Instance.PlayBGM();
    }

    public void OnStartLevel()
    {
        int clearedLevel = UserStatusManager.Instance.GetClearedLevel();
        if (clearedLevel >= GameLevelManager.Instance.GetLevelCount())
        {
            finishAllLevelView.GetComponent<UIFinishAllLevelView>().ShowWithCallback();
        }
        else
        {
            if(TryStartLevel() == false)
            {
                bPendingStart = true;
                ShowRestoreLifeView(true);
            }
        }
    }
    
    bool TryStartLevel()
    {
        int minLive = GameValueManager.Instance.GetValue((int)WaitMinEnum.StaminaCostAmount).Value;
        bool stateForContinue = (UserStatusManager.Instance.HaveUnlimitedStamina() || UserItemManager.Instance.GetCount(GameConstant.StaminaItemID) >= minLive);

        if (stateForContinue)
        {
            UIStartLevelView view = levelEnterView.GetComponent<UIStartLevelView>();
            view.Setup(delegate
            {
                CountDown.gameObject.SetActive(false);
                PackSaleButton.HideButton();
                Content.GetComponent<Animator>().SetTrigger("Hide");
                loadingTheme.SetThemeTrigger("Hide");
                loadingTheme = null;
                JumpToNextScene.enabled = false;
                SpecialLevelButton.enabled = false;
                
                int clearedLevel = UserStatusManager.Instance.GetClearedLevel();
                UserStatusManager.Instance.SetLastVisitedLevel(clearedLevel + 1);
                UILoadLevelManager.LoadLevle(GetFaderLayer(), true);
                CitrusEventManager.instance.Raise(new HideFaceBookLikeButtonEvent(0.0f));
                GameDebug.Log("level is " + clearedLevel);
                BIUtility.Instance.StartGame(0);
            }, null);
            view.Show();
        }
        return stateForContinue;
    }

    void OnRestoreLifePostCloseEvent(RestoreLifePostCloseEvent e)
    {
        if (bPendingStart)
        {
            TryStartLevel();
        }
        bPendingStart = false;
    }

    void OnShowFeedbackEvent(ShowFeedbackEvent e)
    {
        feedbackView.GetComponent<UIFeedback>().Show();
    }

    public void ShowTeamView()
    {
        teamView.GetComponent<UITeamView>().Show();
    }

    public void OnStartSpecialLevel()
    {
        BIUtility.Instance.PressActivity("chick");
        int minLevel = GameValueManager.Instance.GetValue(114).Value;
        if (UserStatusManager.Instance.GetClearedLevel() < minLevel)
        {
            CitrusEventManager.instance.Raise(new ShowMessageEvent("Complete level 15 to unlock Event!"));
        }
        else if (UserStatusManager.Instance.GetChickProgress() < 6)
        {
            UIChickEnterView v = chickEnterView.GetComponent<UIChickEnterView>();
            v.Setup();
            v.Show();
        }
        else
        {
            UIChickEnterViewComplete v = chickEnterCompleteView.GetComponent<UIChickEnterViewComplete>();
            v.Setup();
            v.Show();
        }
    }

    public void ShowRestoreTicketView()
    {
        UIRestoreBadgeView restoreBadgeView = this.restoreBadgeView.GetComponent<UIRestoreBadgeView>();
        restoreBadgeView.Setup();
        restoreBadgeView.Show();
    }

    public void EnterSpecialLevel()
    {
        StopAllCoroutines();
        CountDown.gameObject.SetActive(false);
        Content.GetComponent<Animator>().SetTrigger("Hide");
        loadingTheme.SetThemeTrigger("Hide");
        loadingTheme = null;

        JumpToNextScene1.enabled = false;
        JumpToNextScene2.enabled = false;
        SpecialLevelButton.enabled = false;

        GameLevelManager.Instance.SpecialLevel = SpecialLevelType.SpecialLevelTypeChick;//2 is chick
        
        BIUtility.Instance.StartGame(0);

        UILoadLevelManager.LoadLevle(GetFaderLayer(), true);
        CitrusEventManager.instance.Raise(new HideFaceBookLikeButtonEvent(0.0f));
    }

    public bool HaveNoPopups()
    {
        return popupLayerCount <= 0;
    }

    public override bool HaveCardRewardView()
    {
        return cardRewardView.activeSelf;
    }

    void OnUpdatePackSaleEvent(UpdatePackSaleEvent e)
    {
        StartToUpdatePackSale();
    }

    void StartToUpdatePackSale()
    {
        int clearedLevel = UserStatusManager.Instance.GetClearedLevel();
        int minLevel = (GameArrayManager.Instance.ArrayDic[4] as GameDataArray).Value[0];

        if (clearedLevel >= minLevel)
        {
            PackSaleButton.StartToUpdate();
        }
    }

    bool CanWatchAd()
    {
        JSONObject config               = AdsUtility.Instance.GetAdsConfig("login_video");
        int open = 1;
        if (config.HasField("open"))
        {
            open                        = (int)config.GetField("open").n;
        }
        if (open == 0)
        {
            return false;
        }

        return AdsUtility.Instance.HaveRewarded();
    }

    public void UpdateCountDown(bool bShow)
    {
        long tick                   = UserStatusManager.Instance.GetCountDownTick();
        if (tick == 0)
        {
            DateTime currentTime    = UnbiasedTime.Instance.Now();
            tick = currentTime.AddHours(3).Ticks;
            UserStatusManager.Instance.SetCountDownTick(tick);

            {
                int reference       = UnityEngine.Random.Range(1, 3) * 10 + UnityEngine.Random.Range(1, 2);
                UserStatusManager.Instance.SetCountDownGift(reference);
            }
        }
        bShow                       = bShow && (tick >= 0);
        if (bShow && !CountDown.gameObject.activeSelf)
        {
            CountDown.gameObject.SetActive(true);
        }
        CountDown.SetBool("In", bShow);
    }

    IEnumerator crUpdateCountDownLabel()
    {
        long tick                   = UserStatusManager.Instance.GetCountDownTick();
        if (tick <= 0)
        {
            CountDownLabel.text     = "Open";
        }
        else
        {
            DateTime countDown      = DateTime.MinValue.AddTicks(tick);
            DateTime currentTime    = UnbiasedTime.Instance.Now();
            if (countDown.CompareTo(currentTime) > 0)
            {
                TimeSpan span       = countDown - currentTime;
                CountDownLabel.text = span.Hours.ToString("00") + ":" + span.Minutes.ToString("00") + ":" + span.Seconds.ToString("00");
            }
            else
            {
                CountDownLabel.text = "Open";
            }
        }

        yield return new WaitForSeconds(1.0f);
        yield return StartCoroutine(crUpdateCountDownLabel());
    }

    public void ClickCountDown()
    {
        long tick                   = UserStatusManager.Instance.GetCountDownTick();
        if (tick > 0)
        {
            UICountDownView view    = countDownView.GetComponent<UICountDownView>();
            view.Show();
        }
    }



}
