/*
 * Shop popup that sells diamond products and packs and offers a rewarded ad with a view cap and a
 * cooldown. Awake creates the product and pack cells once; each show resets the session flags and
 * timestamps, hides the banner and lays out the scroll content, and PostShow fills in the ad
 * counter. Purchase-success events run CloseWithMessage, which shows the reward, waits until no
 * message is pending and then closes, while several other events close the popup directly. Each
 * close path here goes through CommonPopupClose, which reports stay time, whether a purchase was
 * started or finished, and very short visits, then resets the shared UserStatusManager statuses.
 * Event listeners exist only while the object is enabled.
 */
using UnityEngine;
using System.Collections;
using PelviRio;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using SimpleJSON;

public class UIDiamondView : UIMoveAnimationView
{
    public enum ViewType {
        Diamond=0,
        Gold=1,
    }

	/// <summary>
	/// Placement key used both to read the rewarded-ad config fields (open, maxTimes, cdSeconds)
	/// and to show the ad.
	/// </summary>
	private const string REWARD_STRING = "freeCoins_video";
	public GameObject grid;
	public GameObject cellPrefab;
	public GameObject packGrid;
	public GameObject packPrefab;
	public RectTransform content;
	public GameObject adGroup;
	public Text adCount;
	public UIDiamondCell NoAdsCell;
	public RectTransform rect;
	public RectTransform line;
	public GameObject restoreGroup;
	/// <summary>
	/// openTime (UnbiasedTime) and _enterShopTime (DateTime.Now) both mark the show, but they feed
	/// different reports in CommonPopupClose.
	/// </summary>
	private System.DateTime openTime;
	/// <summary>
	/// bPressPurchase and bFinishPurchase are set by purchase events, reset on each show and
	/// reported with the stay time on close.
	/// </summary>
	private bool bPressPurchase;
	private bool bFinishPurchase;
	/// <summary>
	/// Stays true unless a ShopOperationEvent arrives after show; while true, a close within 5
	/// seconds is tracked as an exception visit.
	/// </summary>
	private bool _bIsExceptionOpenShop = true;
	private System.DateTime _enterShopTime;
	public ViewType currentType = ViewType.Diamond;

	void Awake()
	{
		// Cells are built once per instance here, not on each show, so calling RefreshGrid again
		// would add duplicate cells.
		RefreshGrid();
	}
	void Start()
	{
		restoreGroup.SetActive(false);
	}
	void OnEnable()
	{
		CitrusEventManager.instance.AddListener<DiamondPurchaseSucceedEvent>(OnDiamondPurchaseSucceedEvent);
		CitrusEventManager.instance.AddListener<PurchaseDavinciPackEvent>(OnPurchaseDavinciPackEvent);
		CitrusEventManager.instance.AddListener<AdCoinShopFinishEvent>(OnAdCoinShopFinishEvent);
		CitrusEventManager.instance.AddListener<CardRewardPostCloseEvent>(OnCardRewardPostCloseEvent);
		CitrusEventManager.instance.AddListener<CloseUnlimitedViewEvent>(OnCloseUnlimitedViewEvent);
		CitrusEventManager.instance.AddListener<StartPurchaseEvent>(OnStartPurchaseEvent);
		CitrusEventManager.instance.AddListener<FinishPurchaseEvent>(OnFinishPurchaseEvent);
		CitrusEventManager.instance.AddListener<FinishNoAdsPurchaseEvent>(OnFinishNoAdsPurchaseEvent);
		CitrusEventManager.instance.AddListener<ShopOperationEvent>(OnShopOperationEvent);
	}
	void OnDisable()
	{
		CitrusEventManager.instance.RemoveListener<DiamondPurchaseSucceedEvent>(OnDiamondPurchaseSucceedEvent);
		CitrusEventManager.instance.RemoveListener<PurchaseDavinciPackEvent>(OnPurchaseDavinciPackEvent);
		CitrusEventManager.instance.RemoveListener<AdCoinShopFinishEvent>(OnAdCoinShopFinishEvent);
		CitrusEventManager.instance.RemoveListener<CardRewardPostCloseEvent>(OnCardRewardPostCloseEvent);
		CitrusEventManager.instance.RemoveListener<CloseUnlimitedViewEvent>(OnCloseUnlimitedViewEvent);
		CitrusEventManager.instance.RemoveListener<StartPurchaseEvent>(OnStartPurchaseEvent);
		CitrusEventManager.instance.RemoveListener<FinishPurchaseEvent>(OnFinishPurchaseEvent);
		CitrusEventManager.instance.RemoveListener<FinishNoAdsPurchaseEvent>(OnFinishNoAdsPurchaseEvent);
		CitrusEventManager.instance.RemoveListener<ShopOperationEvent>(OnShopOperationEvent);
	}
    private void OnStartPurchaseEvent(StartPurchaseEvent e)
    {
        bPressPurchase = true;
    }
    private void OnFinishPurchaseEvent(FinishPurchaseEvent e)
    {
        bFinishPurchase = true;
    }

    public override void CommonPopupShow(bool bNoFade = false, Callback onClosed = null)
	{
		UPTraceAnalysisManager.TrackEnterShop();
        AppsFlyerTrackerManager.TrackAFEnterShop();
        _enterShopTime = System.DateTime.Now;
        _bIsExceptionOpenShop = true;

		AdsUtility.Instance.HideBanner();
		openTime = UnbiasedTime.Instance.Now();
		bPressPurchase = false;
		bFinishPurchase=false;


        // The shop takes the weekly status only when it is none; CommonPopupClose sets it back to
        // none only if it is still shop.
        if(UserStatusManager.currentWeeklyStatus == UserStatusManager.WeeklyCardStatus.none)
            UserStatusManager.currentWeeklyStatus = UserStatusManager.WeeklyCardStatus.shop;
		int packCount = 4;
        int startPrice = (GameArrayManager.Instance.ArrayDic[4] as GameDataArray).Value[0];


        GridLayoutGroup grid = gridRect.GetComponent<GridLayoutGroup>();
        bool bShowNoAds = false;
        NoAdsCell.gameObject.SetActive(bShowNoAds);
        content.anchoredPosition = new Vector2(-3, 559.41f);

        // Layout grows by 345 units per pack; with four packs: padding top 200+1380=1580, line at
        // -68.6-1380=-1448.6, content height 1250+1380=2630 while the no-ads cell is hidden.
        grid.padding.top = 200 + packCount * 345;
        line.anchoredPosition = new Vector2(0, -68.6f - packCount * 345);
        content.sizeDelta = new Vector2(982, 1250 + packCount * 345 + 180 * (bShowNoAds ? 1 : 0));
		adGroup.SetActive(false);
		UIImageUpdate[] images = packGrid.GetComponentsInChildren<UIImageUpdate>();
		for (int i = 0; i < images.Length; i++)
		{
			UIPackCell pack = images[i].GetComponent<UIPackCell>();
			// The first pack image gets variant 1 and every other one variant 0.
			images[i].UpdateImage(i == 0 ? 1 : 0);
		}
		
		
		base.CommonPopupShow(bNoFade, onClosed);
	}

	public override void PostShow()
	{
		base.PostShow();
		UpdateAdGroup();
		// Expects RefreshGrid to have created at least one pack; the effect plays only on the
		// first pack and only if it is active.
		GameObject pack = packGrid.transform.GetChild(0).gameObject;
		if (pack.activeInHierarchy)
		{
			pack.GetComponent<UIPackCell>().ShowEffect(true);
		}
	}

	void UpdateAdGroup()
	{
		// The counter shows remaining views, e.g. maxTimes 5 with 2 used shows 3.
		bool can = CanWatchAd();
		adGroup.SetActive(can);
		if (can)
		{
			JSONObject obj = AdsUtility.Instance.GetAdsConfig(REWARD_STRING);
			int maxTimes = 5;
			if (obj.HasField("maxTimes"))
			{
				maxTimes = (int)obj.GetField("maxTimes").n;
			}
			long times = UserStatusManager.Instance.GetAdCoinShopTime();
			adCount.text = (maxTimes - times).ToString();
		}
	}

	private void OnDiamondPurchaseSucceedEvent(DiamondPurchaseSucceedEvent e)
	{
		// The popup closes only after CloseWithMessage has worked through its messages, not right
		// away.
		StartCoroutine(CloseWithMessage(e.bUnlimited, e.purchasePrice,true));
	}
	private void OnPurchaseDavinciPackEvent(PurchaseDavinciPackEvent e)
	{
		// charId 3 takes the diamond branch with an ally piece: the reward shows one piece of ally
		// 3 plus 135 diamonds, and the skin gain for character 3 runs before the close.
		StartCoroutine(CloseWithMessage (false, 135, true, 3));
	}

	public override void Close()
	{
		// Closing by this method also asks for an interstitial; the event-driven closes call
		// CommonPopupClose directly and skip it.
		CommonPopupClose();
		AdsUtility.Instance.TryToShowInterstitial("quitShop_inter");
	}

	public void DiamondViewPostClose()
	{
		CitrusEventManager.instance.Raise(new DiamondViewPostCloseEvent());
		// Brings back the banner hidden on show, but only in the puzzle main scene.
		if (UnityScene.GetCurrentScene().CurrentSceneType == UnityScene.SceneType.GamePuzzleMain)
		{
			AdsUtility.Instance.ShowBanner();
		}
	}

	public void GoldViewPostClose()
	{
		CitrusEventManager.instance.Raise(new GoldViewPostCloseEvent());
	}
	
	

	
	private void RefreshGrid()
	{
		// Cell i gets product index list[i], so productCount must be at most six; for a
		// non-Diamond currentType the cells are created but get no data and no button entry.
		int productCount = GameDiamondManager.DiamondProductCount;
        
        int[] list;
        list = new int[]{0,1,2,3,4,5};

        for (int i = 0; i < productCount; i++)
		{
			GameObject cell = Instantiate(cellPrefab);
			cell.transform.SetParent(grid.transform, false);
			UIDiamondCell cellScript = cell.GetComponent<UIDiamondCell>();
			if(currentType == ViewType.Diamond)
            {
                cellScript.UpdateInformation(list[i],this);
				buttons.Add(cellScript.GetComponent<Button>());
			}

		}
		
				// Exactly four packs are created, which matches packCount in CommonPopupShow and
				// the first-child read in PostShow.
				for (int i = 0; i < 4; i++)
				{
					GameObject cell = Instantiate(packPrefab);
					cell.transform.SetParent(packGrid.transform, false);
					
					UIPackCell cellScript = cell.GetComponent<UIPackCell>();
					cellScript.Setup(i,false);
					
					
					buttons.Add (cell.GetComponent<Button>());
					
				}




		NoAdsCell.SetNoAdsCell(this);
	}

	public IEnumerator CloseWithMessage(bool bWithUnlimitedLife, int price,bool bDiamond = true, int charId=-1)
	{
		// Buttons stay disabled here through to the close.
		ToggleButtonActive(false);
		// A charId of 0 or less shows only diamonds, a charId above 0 adds the ally's first piece
		// id with count 1 ahead of the diamonds, and bDiamond false shows a coin success message
		// with the price.
		if (bDiamond && charId <= 0)
		{
			CitrusEventManager.instance.Raise(new ShowRewardEvent(UserItemManager.diamondId,price));
		}
		else if(bDiamond && charId > 0)
		{
			List<int> idList = new List<int>();
			List<int> number = new List<int>();
			idList.Add(GameSkillManager.Instance.LoadAlly(charId).PieceId[0]);
			idList.Add(UserItemManager.diamondId);
			number.Add(1);
			number.Add(price);
			CitrusEventManager.instance.Raise(new ShowRewardEvent(idList, number));
		}
		else
		{
			CitrusEventManager.instance.Raise(new ShowMessageEvent("Purchase_Coins_Success", price.ToString()));
            
		}
		// Waits one frame at a time until the scene has no pending message, so the unlimited-life
		// notice and the close come after the reward is dismissed.
		while(UnityScene.GetCurrentSceneWithCommonPopups().HaveMessage())
		{
			yield return null;
		}
		if (bWithUnlimitedLife)
		{
			CitrusEventManager.instance.Raise(new ShowMessageEvent("Unlimited_Life_Notice"));
			while(UnityScene.GetCurrentSceneWithCommonPopups().HaveMessage())
			{
				yield return null;
			}
		}
		if (charId > 0)
		{
            // Started on the scene object and yielded on, so the popup closes only after the skin
            // gain coroutine ends.
            yield return UnityScene.GetCurrentSceneWithCommonPopups().StartCoroutine(UnityScene.GetCurrentSceneWithCommonPopups().crProcessSkinGain(charId));
		}
		CommonPopupClose();
	}
	public override void CommonPopupClose()
	{
		base.CommonPopupClose();
        // Stay time is truncated to whole seconds, e.g. 12.8 s reports 12.
        System.TimeSpan diffInReal = UnbiasedTime.Instance.Now() - openTime;
		
		int second = (int)diffInReal.TotalSeconds;
		BIUtility.Instance.ShopStayEvent(bPressPurchase, bFinishPurchase, second);

        if (UserStatusManager.currentWeeklyStatus == UserStatusManager.WeeklyCardStatus.shop)
        {
            UserStatusManager.currentWeeklyStatus = UserStatusManager.WeeklyCardStatus.none;
        }

        // This second duration is measured from DateTime.Now at show; under 5 seconds with no shop
        // operation, it is reported to both trackers.
        double fAllShopTime = (System.DateTime.Now - _enterShopTime).TotalSeconds;
        if(fAllShopTime < 5 && _bIsExceptionOpenShop)
        {
            UPTraceAnalysisManager.TrackExceptionEnterShop((float)fAllShopTime);
            AppsFlyerTrackerManager.TrackAFExceptionEnterShop((float)fAllShopTime);
        }
        // Diamond status is reset to mainLevel on every close, whatever the caller set (e.g.
        // shopDetail from UIDoubleCoinView).
        UserStatusManager.currentDiamondStatus = UserStatusManager.DiamondStatus.mainLevel;

	}

	public void WatchAd()
	{
		// Without a rewarded ad, neither the view count nor the cooldown stamp changes.
		if (!AdsUtility.Instance.HaveRewarded())
		{
			CitrusEventManager.instance.Raise(new ShowMessageEvent("Internet_Unconnect_Des"));
			return;
		}
		// The view is counted and the cooldown stamp taken before the ad is shown, whatever the
		// ad's outcome.
		UserStatusManager.Instance.SetAdCoinShopTime(UserStatusManager.Instance.GetAdCoinShopTime() + 1);
		UserStatusManager.Instance.SetAdCoinShopTick(System.DateTime.Now.Ticks);
		GameSoundManager.Instance.PlaySFX(GameSoundManager.Instance.defaultButtonSoundName);
		ToggleButtonActive(false);
		// A timer callback re-enables the buttons, independent of the ad result.
		UnityTimer.Start(this, 2, () => {
			ToggleButtonActive(true);
		});
        AdsUtility.Instance.TryToShowRewarded(REWARD_STRING, AdsUtility.AdLocation.CoinShop);
	}

	public static bool CanWatchAd()
	{
		// Checks run in order: the open flag (default 0, so a config without it disables the ad),
		// views used against maxTimes (default 5), the cooldown (default 120 s) since the stored
		// tick, then ad availability.
		JSONObject obj = AdsUtility.Instance.GetAdsConfig(REWARD_STRING);
		int open = 0;
		if (obj.HasField("open"))
		{
			open = (int)obj.GetField("open").n;
		}
		if (open == 0)
		{
			return false;
		}
		int maxTimes = 5;
		if (obj.HasField("maxTimes"))
		{
			maxTimes = (int)obj.GetField("maxTimes").n;
		}
		long times = UserStatusManager.Instance.GetAdCoinShopTime();
		if (times >= maxTimes)
		{
			return false;
		}
		int cd = 120;
		if (obj.HasField("cdSeconds"))
		{
			cd = (int)obj.GetField("cdSeconds").n;
		}
		long tick = UserStatusManager.Instance.GetAdCoinShopTick();
		// A zero DateTime plus the stored ticks rebuilds the last view time; e.g. a view at
		// 10:00:00 with cd 120 is allowed again from 10:02:00.
		System.DateTime reload = new System.DateTime();
		reload = reload.AddTicks(tick);
		reload = reload.AddSeconds(cd);
		if (reload.CompareTo(UnbiasedTime.Instance.Now()) > 0)
		{
			return false;
		}
		return AdsUtility.Instance.HaveRewarded();
	}

	private void OnAdCoinShopFinishEvent(AdCoinShopFinishEvent e)
	{
		UpdateAdGroup();
	}
    public void OnPressQuestionMark()
    {
        CitrusEventManager.instance.Raise(new ShowWeeklyCardSaleEvent(UIWeeklyCardSaleView.ViewMode.WeeklyCard));
    }
    /// <summary>
    /// Card reward, unlimited-view and no-ads purchase closes go straight to CommonPopupClose
    /// without the interstitial.
    /// </summary>
    private void OnCardRewardPostCloseEvent(CardRewardPostCloseEvent e)
    {
        CommonPopupClose();
    }
    private void OnCloseUnlimitedViewEvent(CloseUnlimitedViewEvent e)
    {
        CommonPopupClose();
    }
    private void OnFinishNoAdsPurchaseEvent(FinishNoAdsPurchaseEvent e)
    {
        CommonPopupClose();
    }
    private void OnShopOperationEvent(ShopOperationEvent e)
    {
        _bIsExceptionOpenShop = false;
    }
	public void OnRestore()
	{
	}
	
}
