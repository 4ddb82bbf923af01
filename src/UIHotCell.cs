/*
 * Shows one hot pack offer: its banner, reward amounts, price and a countdown to the expiry tick
 * stored by UserStatusManager. Setup picks the pack by index, which selects the banner sprite,
 * product id, rewards and table price from the UnityIAPController tables. UpdatePrice runs again
 * on each enable. OnPurchase raises ShopOperationEvent and passes the index to the IAP controller.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

using PelviRio;

public class UIHotCell : MonoBehaviour {

    public List<Sprite> bannerSprites;
    public Image bannerImage;

    public List<Text> rewardLabels;
    public Text priceLabel;
    public List<GameObject> infiniteGroups;
    public Text timer;

    /// <summary>
    /// Index into bannerSprites and the UnityIAPController hot pack tables.
    /// </summary>
    private int packIndex = 0;

    private string productId = string.Empty;
    UnityEngine.Purchasing.Product iapProduct;
    bool bCanUpdate;

    void OnEnable() {
        CitrusEventManager.instance.AddListener<UpdatePackCellEvent>(OnUpdatePackCellEvent);
        UpdatePrice();
        SetupTimeLabel();
    }

    void OnDisable() {
        CitrusEventManager.instance.RemoveListener<UpdatePackCellEvent>(OnUpdatePackCellEvent);
    }

    void OnUpdatePackCellEvent(UpdatePackCellEvent e) {
    }

    void SetupTimeLabel()
    {
        StartCoroutine(crUpdateLabel());
    }

    /// <summary>
    /// Shows time left as hh:mm:ss and starts itself again each second until expiry. Days are
    /// not shown, so 25 h left reads 01:00:00.
    /// </summary>
    IEnumerator crUpdateLabel()
    {
        DateTime current = UnbiasedTime.Instance.Now();
        // The stored value is read as ticks since DateTime.MinValue, so it compares directly with
        // UnbiasedTime's current time.
        DateTime expire = new DateTime().AddTicks (UserStatusManager.Instance.GetHotPackTick ());
        // Once the pack has expired, the label shows zeros and the coroutine stops restarting
        // itself.
        if (expire.CompareTo (current) > 0) {
            TimeSpan gap = expire - current;

            string msg = "(" + gap.Hours.ToString("00") + ":" + gap.Minutes.ToString("00")
                + ":" + gap.Seconds.ToString("00") + ")";
            timer.text = msg;


            yield return new WaitForSeconds(1);
            StartCoroutine (crUpdateLabel ());
        } else {
            timer.text = "(00:00:00)";
            yield return null;
		}
	}

    public int GetPackIndex()
    {
        return packIndex;
    }

    public void Setup(int number, bool bShowPin = false, GameDataPackSale packSale = null)
    {
        bCanUpdate = bShowPin;
        packIndex = number;
        bannerImage.sprite = bannerSprites[number];
		bannerImage.SetNativeSize ();

        if (Singleton<NetworkHost>.Instance.iapController != null) {
            // The product id and rewards are looked up only when an IAP controller exists;
            // otherwise the labels keep their current text.
            productId = UnityIAPController.HotPackItems [packIndex];

            for (int i = 0; i < rewardLabels.Count; ++i) {
                // Reward slot 2 drives the infinite groups and is shown divided by 60 in hours: 90
                // reads 1h, and 0 hides the groups.
                int val = UnityIAPController.HotPackReward [packIndex] [i];
				if (i == 2) {
					for (int j = 0; j < infiniteGroups.Count; ++j) {
						infiniteGroups[j].SetActive( val > 0 );
					}
					rewardLabels[i].text = (val / 60).ToString() + "h";
                } else {
                    rewardLabels [i].text = val.ToString ();
                }
            }
        }

        UpdatePrice ();
    }

    void UpdatePrice()
    {
        if (Singleton<NetworkHost>.Instance.iapController != null) {
            iapProduct = Singleton<NetworkHost>.Instance.iapController.GetProductById (productId);
        } else {
            iapProduct = null;
        }
        // Prefers the store's localized price, then this pack's table price when a controller
        // exists, then a fixed text.
        if (iapProduct != null && iapProduct.metadata != null && iapProduct.metadata.localizedPriceString != null) {
            priceLabel.text = GameUtility.ShortenPriceString (iapProduct.metadata.localizedPriceString);
        } else if (Singleton<NetworkHost>.Instance.iapController != null) {
            priceLabel.text = "$" + UnityIAPController.HotPackPrice [packIndex].ToString ();
        } else {
            priceLabel.text = "$0.01";
        }
    }

    public void OnPurchase()
    {
        CitrusEventManager.instance.Raise(new ShopOperationEvent());
        Singleton<NetworkHost>.Instance.iapController.ProcessHotPackPayment(packIndex);
    }

    public void OnPressQuestion()
    {

    }

    public void ShowEffect(bool bShow)
    {
    }
}
