/*
 * Shows one of three sale offers in a single view, with two events that carry the mode or sale to
 * open it with. SetupView sets the mode, turns on the matching title and image group, and picks
 * the product id and fallback price. It then fills in the price, preferring the store's localised
 * string, and sets the time label. OnPurchase uses the stored mode to start the payment, so
 * SetupView must run first. Show and Close move the shared weekly-card status between none and
 * weekly_card_popup, and while enabled the view closes itself on two events.
 */
using System;
using System.Collections.Generic;
using PelviRio;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using UnityEngine;

public class ShowWeeklyCardSaleEvent : CitrusGameEvent
{
    public UIWeeklyCardSaleView.ViewMode currentMode;
    public ShowWeeklyCardSaleEvent(UIWeeklyCardSaleView.ViewMode mode = UIWeeklyCardSaleView.ViewMode.WeeklyCard)
    {
        currentMode = mode;
    }
}

public class ShowPackSaleEvent : CitrusGameEvent
{
    public GameDataPackSale currentSale;

    public ShowPackSaleEvent(GameDataPackSale sale)
    {
        currentSale = sale;
    }
}

public class UIWeeklyCardSaleView : UIMoveAnimationView
{
    public enum ViewMode
    {
        WeeklyCard = 0,
        WeekendSale = 1,
        Exclusive = 2,
    }

    public Text price;
    public List<GameObject> titles;
    public GameObject timeGroup;
    public Text   timeLabel;
    public List<GameObject> imageGroups;
    private string purchaseId;
    private float packPrice;
    private int   packValue;
    /// <summary>
    /// WeeklyCard until SetupView sets it; Show, Close and OnPurchase all branch on it.
    /// </summary>
    private ViewMode currentMode;
    public GameObject noAds;
    public GameObject weeklyCardAds;
    public GameObject weeklyCardText1;
    public GameObject weeklyCardText2;
	void Start()
    {
    }

    void Update()
    {

    }

    public override void Show()
    {
        base.Show();
        // Only a none status moves to the popup stage, so any other status is left alone.
        if(currentMode == ViewMode.WeeklyCard && UserStatusManager.currentWeeklyStatus == UserStatusManager.WeeklyCardStatus.none)
        {
            UserStatusManager.currentWeeklyStatus = UserStatusManager.WeeklyCardStatus.weekly_card_popup;
        }
    }

    public override void Close()
    {
        base.Close();
        // Reset only if the status is still at the popup stage; any other status set while the
        // view was open is kept.
        if (currentMode == ViewMode.WeeklyCard && UserStatusManager.currentWeeklyStatus == UserStatusManager.WeeklyCardStatus.weekly_card_popup)
        {
            UserStatusManager.currentWeeklyStatus = UserStatusManager.WeeklyCardStatus.none;
        }
    }

    void OnEnable()
    {
        // Handlers exist only while the view is enabled, so a disabled view is not closed by these
        // events; OnDisable removes the same two handlers.
        CitrusEventManager.instance.AddListener<CardRewardPostCloseEvent>(OnCardRewardPostCloseEvent);
        CitrusEventManager.instance.AddListener<CloseUnlimitedViewEvent>(OnCloseUnlimitedViewEvent);
    }

    void OnDisable()
    {
        CitrusEventManager.instance.RemoveListener<CardRewardPostCloseEvent>(OnCardRewardPostCloseEvent);
        CitrusEventManager.instance.RemoveListener<CloseUnlimitedViewEvent>(OnCloseUnlimitedViewEvent);
    }

    public void SetupView(ViewMode mode = ViewMode.WeeklyCard)
    {
        currentMode = mode;
        // The mode values 0–2 index titles and imageGroups, so both lists need at least three
        // entries; only the mode's entry stays active.
        for (int i = 0; i < 3; i++)
        {
            int num = (int)mode;
            titles[i].SetActive(i == num);
            imageGroups[i].SetActive(i == num);
        }
        if(mode == ViewMode.WeeklyCard)
        {
            // Type 1 gets the renew product at 3.99 with value 1000 and shows text 1. Any other
            // type gets the base product at 2.99 with value 700 and shows weeklyCardAds and text
            // 2.
            bool status = UserStatusManager.Instance.GetWeeklyCardType() == 1;
            if (status)
            {
                purchaseId = "600162.renewweeklycard";
                packPrice = 3.99f;
                packValue = 1000;
            }
            else
            {
                purchaseId = "600162.weeklycard";
                packPrice = 2.99f;
                packValue = 700;
            }
            weeklyCardAds.SetActive(!status);
            weeklyCardText1.SetActive(status);
            weeklyCardText2.SetActive(!status);
        }
        else if (mode == ViewMode.WeekendSale)
        {
            purchaseId = UnityIAPController.PackProductId[3];
            packPrice = UnityIAPController.PackPrice[3];
        }
        else
        {
            purchaseId = UnityIAPController.PackProductId[4];
            packPrice = UnityIAPController.PackPrice[4];
        }
        // Shown only in WeekendSale mode, when the cleared level reaches the first value of
        // ArrayDic entry 3 and the no-ads purchase count is 0.
        noAds.SetActive(UserStatusManager.Instance.GetClearedLevel() >= (GameArrayManager.Instance.ArrayDic[3] as GameDataArray).Value[0]
                        && UserStatusManager.Instance.GetNoAdsPurchase() == 0
                        && currentMode == ViewMode.WeekendSale);
        Product prod = NetworkHost.Instance.iapController.GetProductById(purchaseId);
        if (prod != null && prod.metadata != null
            && prod.metadata.localizedPriceString != null)
        {
            // The store's localised price when present; otherwise "$" plus the fallback, for
            // example "$2.99".
            price.text = GameUtility.ShortenPriceString(prod.metadata.localizedPriceString);
        }
        else
        {
            price.text = "$" + packPrice.ToString();
        }
        // The weekly card has no timer, while both other modes show it.
        timeGroup.SetActive(!(mode == ViewMode.WeeklyCard));
        timeLabel.gameObject.SetActive(!(mode == ViewMode.WeeklyCard));
        if(mode == ViewMode.WeekendSale)
        {
            timeLabel.text = GameUtility.WeekEndLeftDays().ToString() + " Days Left";
        }
        else if(mode == ViewMode.Exclusive)
        {
            long tick = UserStatusManager.Instance.GetFailPackageTimer();
            if(tick < 0)
            {
                timeLabel.text = "0H Left";
            }
            else
            {
                int hour = 0;
                DateTime now = UnbiasedTime.Instance.Now();
                // The stored value is DateTime ticks, and the offer ends 24 hours later. Hours
                // left are truncated and then 1 is added, so 5.5 hours left shows "6H Left" and an
                // ended offer shows "0H Left".
                DateTime futureTime = DateTime.MinValue.AddTicks(tick).AddHours(24);
                if (futureTime.CompareTo(now) > 0)
                {
                    hour = (int)(futureTime - now).TotalHours + 1;
                }
                timeLabel.text = hour.ToString() + "H Left";
            }

        }
    }

    public void OnPurchase()
    {
        if(currentMode == ViewMode.WeeklyCard)
        {
            // The weekly card passes its price, id and value directly; the other modes pass 3 and
            // 4, the same indexes SetupView reads from PackProductId and PackPrice.
            NetworkHost.Instance.iapController.ProcessPayment(packPrice, purchaseId, packValue);
        }
        else if(currentMode == ViewMode.WeekendSale)
        {
            NetworkHost.Instance.iapController.ProcessPayment(3);
        }
        else
        {
            NetworkHost.Instance.iapController.ProcessPayment(4);
        }
    }

    void OnCardRewardPostCloseEvent(CardRewardPostCloseEvent e)
    {
        Close();
    }

    void OnCloseUnlimitedViewEvent(CloseUnlimitedViewEvent e)
    {
        Close();
    }
}
