/*
 * Registers the game's in-app products with Unity IAP and runs the purchase, restore and receipt
 * bookkeeping around them. The constructor adds every id from the static catalogs and the
 * pack-sale data, then starts initialization; OnInitialized stores the controller and reads
 * subscription receipts. The purchase entry points look up price and reward, block input and call
 * PurchaseIAP, which saves a BeginPurchase IAPData record under a fresh receipt id kept in
 * NetworkHost.currentReceiptID. ProcessPurchase reports the sale, pulls the signature and json out
 * of the receipt, attaches them to that record and starts verification. crRestoreProcess later
 * verifies saved records one at a time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using Facebook.Unity;
using PelviRio;
using MiniJSON;

public class UnityIAPController : IStoreListener
{
    /// <summary>
    /// Unlike the other catalogs, these ids carry no Prefix; the constructor prepends it when
    /// registering them, so the store ids are Prefix + each entry.
    /// </summary>
    static public string[] DiamondIds = { "com.candy.cube.blast.200coins.199", "com.candy.cube.blast.660coins.599", "com.candy.cube.blast.1200coins.999",
        "com.candy.cube.blast.2500coins.1999", "com.candy.cube.blast.6500coins.4999", "com.candy.cube.blast.14000coins.9999" };

    /// <summary>
    /// PackProductId, PackPrice and PackReward are parallel: index i in each describes the same
    /// pack, so all three must keep the same length and order (seven entries each).
    /// </summary>
    static public List<string> PackProductId = new List<string>
    {
        "600162.com.candy.cube.blast.cutesale.199",
        "600162.com.candy.cube.blast.sweetsale.399",
        "600162.com.candy.cube.blast.charmingsale.999",
        "600162.com.candy.cube.blast.megasale.1999",
        "600162.com.candy.cube.blast.giantsale.3999",
        "600162.com.candy.cube.blast.legendarypack.8999",
        "600162.com.candy.cube.blast.novicepack.399",
    };
    static public float[] PackPrice = new float[] { 1.99f, 3.99f, 9.99f, 19.99f, 39.99f, 89.99f, 3.99f };
    /// <summary>
    /// Element 0 of each row is the value reported to analytics and element 1 is passed as the
    /// hammer count to StartPurchaseIAP. For example, index 2 gives charmingsale at 9.99 with value
    /// 1200 and 9 hammers.
    /// </summary>
    static public List<int[]> PackReward = new List<int[]>
    {
        new int[] {125,3,0},
        new int[] {500,6,0},
        new int[] {1200,9,60},
        new int[] {2800,12,120},
        new int[] {6000,16,240},
        new int[] {12500,20,480},
        new int[] {1000,5,60}
    };
    /// <summary>
    /// ShopPackItems, ShopPackPrice and ShopPackReward form another parallel set of four;
    /// ProcessShopPackPayment and ProcessPurchase index all three with the same position.
    /// </summary>
    static public List<string> ShopPackItems = new List<string>
    {
        "600162.com.candy.cube.blast.starterpack.299",
        "600162.com.candy.cube.blast.superpack.699",
        "600162.com.candy.cube.blast.megapack.1299",
        "600162.com.candy.cube.blast.giantpack.2499"};
    static public float[] ShopPackPrice = new float[] { 2.99f, 6.99f, 12.99f, 24.99f};
    /// <summary>
    /// Rows have six elements, but only elements 0 (value) and 1 (hammers) are read in this class.
    /// </summary>
    static public List<int[]> ShopPackReward = new List<int[]>
    {
        new int[] {200,1,0,1,1,1},
        new int[] {500,2,0,2,2,2},
        new int[] {1000,3,120,3,3,3},
        new int[] {2000,6,240,6,6,6},
    };
    /// <summary>
    /// HotPackItems, HotPackPrice and HotPackReward are parallel in the same way, four entries
    /// each, with eight-element reward rows of which only the first two are read here.
    /// </summary>
    static public List<string> HotPackItems = new List<string>
    {
        "600162.com.candy.cube.blast.welcomepack.199",
        "600162.com.candy.cube.blast.cutepack.599",
        "600162.com.candy.cube.blast.sweetpack.999",
        "600162.com.candy.cube.blast.charmingpack.1999"};
    static public float[] HotPackPrice = new float[] { 1.99f, 5.99f, 9.99f, 19.99f };
    static public List<int[]> HotPackReward = new List<int[]>
    {
        new int[] {200,1,0,1,1,1,1,1},
        new int[] {400,2,0,2,2,2,2,2},
        new int[] {800,2,60,2,2,2,2,2},
        new int[] {1600,3,120,3,3,3,3,3}
    };

    public const string UnlockNextWorld = "com.fenberio.valtefen.unlockworld";
    public const string StarterPack = "com.fenberio.valtefen.diamond21";
    public const string DavinciPack = "com.fenberio.valtefen.davinci";
    public const string HotDealPack = "com.fenberio.valtefen.diamond31";
    public const float UnlockNextWorldPrice = 0.99f;
    public const float StarterPackPrice = 2.99f;
    public const float DavinciPackPrice = 4.99f;
    public const int DavinciPackDiamond = 135;
    /// <summary>
    /// WeeklyCardPrice and WeeklyCardValue are reported when WeeklyCardPack is processed. The Renew
    /// pair is used for RenewWeeklyCardPack, both in ProcessPurchase and in the renewal report from
    /// OnInitialized.
    /// </summary>
    public const float WeeklyCardPrice = 2.99f;
    public const float RenewWeeklyCardPrice = 3.99f;

    public const int WeeklyCardValue = 700;
    public const int RenewWeeklyCardValue = 1000;
    public const float UnlimitedOnePrice = 1.99f;
    public const float NoAdsPrice = 2.99f;
    /// <summary>
    /// The Old prices are reported when ProcessPurchase receives the older ids NoAdsPackOld or
    /// UnlimitedOneOld. The constructor registers only the newer ids.
    /// </summary>
    public const float UnlimitedOnePriceOld = 0.99f;
    public const float NoAdsPriceOld = 1.99f;

    /// <summary>
    /// Prepended to ids throughout; ProcessPurchase also uses it to match whole families by prefix
    /// (Prefix + "theme", Prefix + "packsale"). The pack lists already contain it literally.
    /// </summary>
    public const string Prefix = "600162.";
    public const string UpdateSuffix = "_update";
    public const string WeeklyCardPack = Prefix + "weeklycard";
    public const string RenewWeeklyCardPack = Prefix + "renewweeklycard";
    public const string UnlimitedOne = Prefix + "unlimitedone2";
    public const string UnlimitedOneOld = Prefix + "unlimitedone";
    public const string NoAdsPack = Prefix + "com.candy.cube.blast.removeads.199";
    public const string NoAdsPackOld = Prefix + "noads";
    /// <summary>
    /// An id ending in this suffix is looked up in the diamond table without it, and its diamond
    /// value is doubled.
    /// </summary>
    public const string SuffixOfDouble = "_2x";
    /// <summary>
    /// Stays null until OnInitialized runs; PurchaseIAP, GetProductById, FinalizePurchase and
    /// RestorePurchases each test it and take a fallback path while it is null.
    /// </summary>
    private IStoreController controller;
    private IExtensionProvider extensions;
    /// <summary>
    /// Written from the SubscriptionManager result in OnInitialized and ProcessPurchase;
    /// crRestoreProcess reads it to skip renew-weekly-card records while a subscription is active.
    /// </summary>
    public bool bInSubscription = false;
    /// <summary>
    /// Driven by RestorePurchases and crRestoreProcess: Start on entry, Finish when there is no
    /// controller, Restore once the store callback fires, and back to None one second after a
    /// restore pass ends.
    /// </summary>
    public RestoreStatus restoreStatus = RestoreStatus.None;

    private List<string> unknownError = new List<string>();

    public enum RestoreStatus
    {
        None,
        Start,
        Restore,
        Finish
    }

    /// <summary>
    /// Product id of the Facebook payment in flight; every Facebook result handler below reads it
    /// and then resets it to empty.
    /// </summary>
    public string currentPurchase = String.Empty;
    /// <summary>
    /// Replaced by HandleFetchUnconsumedProducts with the Graph result's "data" list.
    /// </summary>
    public List<object> unfinishedProducts = new List<object>();

    /// <summary>
    /// The diamond, pack, shop, hot-pack and pack-sale ids are consumables, NoAdsPack is
    /// non-consumable and RenewWeeklyCardPack is a subscription. GamePackSaleManager.PackSaleDic
    /// must already be filled when this runs, because its entries are read only here.
    /// Initialization is asynchronous and ends in OnInitialized or OnInitializeFailed.
    /// </summary>
    public UnityIAPController()
    {
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        for (int i = 0; i < DiamondIds.Length; i++)
        {
            builder.AddProduct(Prefix + DiamondIds[i], ProductType.Consumable);
        }

        builder.AddProduct(WeeklyCardPack, ProductType.Consumable);

        for (int i = 0; i < PackProductId.Count; i++)
        {
            builder.AddProduct(PackProductId[i], ProductType.Consumable);
        }
        for (int i = 0; i < ShopPackItems.Count; i++)
        {
            builder.AddProduct(ShopPackItems[i], ProductType.Consumable);
        }
        for (int i = 0; i < HotPackItems.Count; i++)
        {
            builder.AddProduct(HotPackItems[i], ProductType.Consumable);
        }

        builder.AddProduct(UnlimitedOne, ProductType.Consumable);
        builder.AddProduct(NoAdsPack, ProductType.NonConsumable);
        builder.AddProduct(RenewWeeklyCardPack, ProductType.Subscription);

        // Each dictionary value is cast to GameDataPackSale, so every entry must be of that type
        // or the constructor throws InvalidCastException.
        foreach (KeyValuePair<int, GameDataManager.IDataWrapper> kvData in GamePackSaleManager.Instance.PackSaleDic)
        {
            builder.AddProduct(((GameDataPackSale)kvData.Value).PlayId, ProductType.Consumable);
        }

        UnityPurchasing.Initialize(this, builder);
    }

    #region IStoreListener interface
    /// <summary>
    /// Keeps the controller and extensions for later calls, then walks every product. Only a
    /// subscription product with a receipt that passes the receipt-format check reaches
    /// SubscriptionManager. If several did, the last one processed would decide bInSubscription.
    /// </summary>
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        this.controller = controller;
        this.extensions = extensions;
        GameDebug.Log("Unity IAP initialized");
        foreach (Product iap in controller.products.all)
        {
            GameDebug.Log(iap.metadata.localizedTitle);
            GameDebug.Log(iap.metadata.localizedDescription);
            GameDebug.Log(iap.metadata.localizedPriceString);
            GameDebug.Log("Receipt is " + iap.receipt);
            GameDebug.Log("Transaction is " + iap.transactionID);
            if (iap.receipt != null)
            {
                if (iap.definition.type == ProductType.Subscription)
                {
                    if (checkIfProductIsAvailableForSubscriptionManager(iap.receipt))
                    {
                        SubscriptionManager p = new SubscriptionManager(iap, null);
                        SubscriptionInfo info = p.getSubscriptionInfo();
                        bInSubscription = (info.isSubscribed() == Result.True);
                        GameDebug.Log("length of sub is " + info.getSubscriptionPeriod());
                        GameDebug.Log("product id is: " + info.getProductId());
                        GameDebug.Log("purchase date is: " + info.getPurchaseDate());
                        GameDebug.Log("subscription next billing date is: " + info.getExpireDate());
                        GameDebug.Log("is subscribed? " + info.isSubscribed().ToString());
                        GameDebug.Log("is expired? " + info.isExpired().ToString());
                        GameDebug.Log("is cancelled? " + info.isCancelled());
                        GameDebug.Log("product is in free trial peroid? " + info.isFreeTrial());
                        GameDebug.Log("product is auto renewing? " + info.isAutoRenewing());
                        GameDebug.Log("subscription remaining valid time until next billing date is: " + info.getRemainingTime());
                        if (bInSubscription)
                        {
                            // Takes the expiry date minus seven days and shifts it by the
                            // local-minus-UTC clock difference. Example: expiry at 12:00 on day 10
                            // with a local offset of +8 hours gives 20:00 on day 3; its Ticks are
                            // stored as the weekly card time.
                            DateTime sendTime = info.getExpireDate().AddDays(-7) + (DateTime.Now - DateTime.UtcNow);
                            long tick = sendTime.Ticks;
                            UserStatusManager.Instance.SetWeeklyCardTick1(tick);
                            // The renewal is reported to BI only when UpdateSubscriptionInfo
                            // returns true for this tick.
                            if (UserStatusManager.Instance.UpdateSubscriptionInfo(tick))
                            {
                                BIUtility.Instance.PurchaseIAP("weekly_card_renew", info.getProductId(), iap.receipt, RenewWeeklyCardValue, RenewWeeklyCardPrice, true);
                            }
                        }
                    }
                    else
                    {
                        GameDebug.Log("This product is not available for SubscriptionManager class, only products that are purchase by 1.19+ SDK can use this class.");
                    }
                }
                else
                {
                    GameDebug.Log("the product is not a subscription product");
                }
            }
            else
            {
                GameDebug.Log("the product should have a valid receipt");
            }
        }
    }

    /// <summary>
    /// After a failure, controller stays null, so later purchases take the "No Controller" path in
    /// PurchaseIAP and restores finish at once.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        GameDebug.Log("Unity IAP failed. The reason is " + error.ToString());
    }

    /// <summary>
    /// First refreshes bInSubscription for subscription receipts. Then it maps the id to a value
    /// and price for analytics: exact ids and prefixes are tested first, and any id none of them
    /// match falls through to the diamond table. It extracts tokens from the receipt and stores
    /// them on the pending IAPData record. Returning Complete tells Unity IAP the transaction is
    /// finished, so it is not delivered to ProcessPurchase again.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        string productId = e.purchasedProduct.definition.id;
        GameDebug.Log("Purchase Finished", "IAP", productId);
        if (e.purchasedProduct.definition.type == ProductType.Subscription)
        {
            if (e.purchasedProduct.hasReceipt && checkIfProductIsAvailableForSubscriptionManager(e.purchasedProduct.receipt))
            {
                SubscriptionManager p = new SubscriptionManager(e.purchasedProduct, null);
                SubscriptionInfo info = p.getSubscriptionInfo();
                bInSubscription = (info.isSubscribed() == Result.True);
                GameDebug.Log("length of sub is " + info.getSubscriptionPeriod());
                GameDebug.Log("product id is: " + info.getProductId());
                GameDebug.Log("purchase date is: " + info.getPurchaseDate());
                GameDebug.Log("subscription next billing date is: " + info.getExpireDate());
                GameDebug.Log("is subscribed? " + info.isSubscribed().ToString());
                GameDebug.Log("is expired? " + info.isExpired().ToString());
                GameDebug.Log("is cancelled? " + info.isCancelled());
                GameDebug.Log("product is in free trial peroid? " + info.isFreeTrial());
                GameDebug.Log("product is auto renewing? " + info.isAutoRenewing());
                GameDebug.Log("subscription remaining valid time until next billing date is: " + info.getRemainingTime());
            }
        }

        int value = 0;
        float price = 0.0f;
        bool bTransaction = false;
        // Theme ids leave bTransaction false, so no success analytics are sent for them, although
        // their receipt is still recorded below.
        if (productId.StartsWith(Prefix + "theme"))
        {
        }
        else if (productId == RenewWeeklyCardPack)
        {
            value = RenewWeeklyCardValue;
            price = RenewWeeklyCardPrice;
            bTransaction = true;
        }
        else if (productId == WeeklyCardPack)
        {
            value = WeeklyCardValue;
            price = WeeklyCardPrice;
            bTransaction = true;
        }
        else if (productId == NoAdsPack)
        {
            value = 0;
            price = NoAdsPrice;
            bTransaction = true;
        }
        else if (productId == NoAdsPackOld)
        {
            value = 0;
            price = NoAdsPriceOld;
            bTransaction = true;
        }
        else if (productId.StartsWith(Prefix + "packsale"))
        {
            GameDataPackSale packSale = GameUtility.GetPackageSale(productId);
            if (packSale != null)
            {
                value = packSale.Counts[0];
                // Price is stored in hundredths: a Price of 499 becomes 4.99.
                price = ((float)packSale.Price) / 100.0f;
                bTransaction = true;
            }
            else
            {
                GameDebug.Log("Unable to find the package");
            }
        }
        else if (PackProductId.Contains(productId))
        {
            // The returned index is used on all three parallel pack arrays, so it must lie within
            // their shared length.
            int PackOptionIndex = GameUtility.GetPackageIndex(productId);
            value = PackReward[PackOptionIndex][0];
            price = PackPrice[PackOptionIndex];
            bTransaction = true;
        }
        else if (ShopPackItems.Contains(productId))
        {
            int PackOptionIndex = GameUtility.GetShopPackageIndex(productId);
            value = ShopPackReward[PackOptionIndex][0];
            price = ShopPackPrice[PackOptionIndex];
            bTransaction = true;
        }
        else if (HotPackItems.Contains(productId))
        {
            int PackOptionIndex = GameUtility.GetHotPackageIndex(productId);
            value = HotPackReward[PackOptionIndex][0];
            price = HotPackPrice[PackOptionIndex];
            bTransaction = true;
        }
        else if (productId == UnlimitedOne)
        {
            value = 0;
            price = UnlimitedOnePrice;
            bTransaction = true;
        }
        else if (productId == UnlimitedOneOld)
        {
            value = 0;
            price = UnlimitedOnePriceOld;
            bTransaction = true;
        }
        else
        {
            GameDebug.Log("Purchase GetDiamondDataByItemId");
            // The lookup strips SuffixOfDouble first. For example, "600162.x_2x" is looked up as
            // "600162.x", and a Diamond of 500 becomes a value of 1000.
            GameDataDiamond gameDataDiamond = GameDiamondManager.Instance.GetDiamondDataByItemId(productId.Replace(SuffixOfDouble, string.Empty));
            //Double specify
            int nDiamondMultiple = productId.EndsWith(SuffixOfDouble) ? 2 : 1;
            value = gameDataDiamond.diamondInformation.Diamond * nDiamondMultiple;
            price = gameDataDiamond.diamondInformation.Price;
            bTransaction = true;
        }

        if (bTransaction)
        {
            // Sent only when a branch above set bTransaction; the gold count passed is the
            // player's current balance at this moment.
            BIUtility.Instance.IAPChannelSuccess(e.purchasedProduct.transactionID, productId, e.purchasedProduct.receipt, value, price);
            UPTraceAnalysisManager.TrackPaySuccess(productId, e.purchasedProduct.transactionID, UserItemManager.Instance.GetCount(UserItemManager.Type.GOLD));
            AppsFlyerTrackerManager.TrackAFPaySuccess(productId, e.purchasedProduct.transactionID, UserItemManager.Instance.GetCount(UserItemManager.Type.GOLD));
        }

        GameDebug.Log("Receipt is " + e.purchasedProduct.receipt);

        // The receipt is a wrapper whose "Payload" string is itself JSON with "json" and
        // "signature" fields. That is the same layout the Google Play branch of
        // checkIfProductIsAvailableForSubscriptionManager expects.
        var deserialized = Json.Deserialize(e.purchasedProduct.receipt) as Dictionary<string, object>;

        Dictionary<string, string> tokens = new Dictionary<string, string>();

        var payload = Json.Deserialize(deserialized["Payload"] as string) as Dictionary<string, object>;

        tokens.Add("signature", payload["signature"] as string);
        tokens.Add("originalJson", payload["json"] as string);
        
        UPTraceAnalysisManager.TrackPaymentForAndroid(payload["json"] as string, payload["signature"] as string);
        AppsFlyerTrackerManager.TrackAFPayment(productId, price);
        tokens.Add("fullReceipt", e.purchasedProduct.receipt);
        tokens.Add("transactionId", e.purchasedProduct.transactionID);

        // A non-empty currentReceiptID means PurchaseIAP already saved a BeginPurchase record for
        // this purchase. It gets the tokens, moves to FinishPurchase and is verified immediately
        // by crVerify on the current scene.
        if (!String.IsNullOrEmpty(Singleton<NetworkHost>.Instance.currentReceiptID))
        {
            IAPData data = UserSocialManager.Instance.SocialSave.VerityIAPDic[Singleton<NetworkHost>.Instance.currentReceiptID] as IAPData;
            data.tokens = tokens;
            UserSocialManager.Instance.SocialSave.SetIAPState(Singleton<NetworkHost>.Instance.currentReceiptID, IAPData.IAPState.FinishPurchase);
            UnityScene.GetCurrentScene().StartCoroutine(UserSocialManager.Instance.crVerify(Singleton<NetworkHost>.Instance.currentReceiptID, tokens, e.purchasedProduct.definition.id));
        }
        else
        {
            // With no record in flight, a new one is created under a device-id-plus-ticks receipt
            // id, for example "D1_100". It is left in FinishPurchase with its tokens and no
            // verification is started here; crRestoreProcess picks up records in that state.
            string receiptID = UnbiasedTime.Instance.Now().Ticks.ToString();
            receiptID = SystemInfo.deviceUniqueIdentifier + "_" + receiptID;

            IAPData data = new IAPData(receiptID, e.purchasedProduct.definition.id, IAPData.IAPState.BeginPurchase, -1L, null);

            UserSocialManager.Instance.SocialSave.SetIAPData(data);
            data.tokens = tokens;
            UserSocialManager.Instance.SocialSave.SetIAPState(receiptID, IAPData.IAPState.FinishPurchase);
        }
        return PurchaseProcessingResult.Complete;
    }

    /// <summary>
    /// Undoes the input block and the ads IAP flag set by the payment entry points and shows a
    /// message unless the user cancelled. It then marks the in-flight record Failed and counts the
    /// failure. currentReceiptID is cleared so a later ProcessPurchase does not attach tokens to
    /// this failed record.
    /// </summary>
    public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
    {
        CitrusEventManager.instance.Raise(new BlockUserInput(false));
        AdsUtility.Instance.SwitchIAPStatus(false);

        if (p != PurchaseFailureReason.UserCancelled)
            CitrusEventManager.instance.Raise(new ShowMessageEvent("Internet_Unconnect_Des"));

        UserSocialManager.Instance.SocialSave.SetIAPState(Singleton<NetworkHost>.Instance.currentReceiptID, IAPData.IAPState.Failed);

        string productId = i.definition.id;
        ProcessFailure(productId, p.ToString());
        Singleton<NetworkHost>.Instance.currentReceiptID = String.Empty;
        GameDebug.Log("Purchase Failed", "IAP", "Reason is " + p.ToString());
    }
    #endregion

    /// <summary>
    /// Order matters: the BeginPurchase record is saved and currentReceiptID set before
    /// InitiatePurchase, because ProcessPurchase and OnPurchaseFailed both find the record through
    /// currentReceiptID. With no controller, it unblocks input, shows a message and counts a
    /// failure. For an unknown product, it only unblocks input and returns, without counting a
    /// failure or saving a record.
    /// </summary>
    public void PurchaseIAP(string product)
    {
        if (controller == null)
        {
            CitrusEventManager.instance.Raise(new BlockUserInput(false));
            AdsUtility.Instance.SwitchIAPStatus(false);

            CitrusEventManager.instance.Raise(new ShowMessageEvent("Internet_Unconnect_Des"));
            ProcessFailure(product, "No Controller");
            Singleton<NetworkHost>.Instance.currentReceiptID = String.Empty;
            return;
        }

        // The receipt id is the device's unique identifier, "_", and the unbiased clock's current
        // ticks, for example device "D1" at tick 100 gives "D1_100".
        string receiptID = UnbiasedTime.Instance.Now().Ticks.ToString();
        receiptID = SystemInfo.deviceUniqueIdentifier + "_" + receiptID;
        GameDebug.Log("Purchase Start", "IAP", product + "\n ReceiptId :" + receiptID);
        Product p = GetProductById(product);

        if (p == null)
        {
            GameDebug.Log("iap product is null");
            CitrusEventManager.instance.Raise(new BlockUserInput(false));
            AdsUtility.Instance.SwitchIAPStatus(false);
            return;
        }

        Singleton<NetworkHost>.Instance.currentReceiptID = receiptID;

        IAPData data = new IAPData(receiptID, product, IAPData.IAPState.BeginPurchase, -1L, null);

        UserSocialManager.Instance.SocialSave.SetIAPData(data);

        controller.InitiatePurchase(product);
    }

    /// <summary>
    /// Returns null before initialization, and WithID returns null for an id that was not
    /// registered.
    /// </summary>
    public Product GetProductById(string product)
    {
        if (controller == null)
        {
            return null;
        }

        return controller.products.WithID(product);
    }

    /// <summary>
    /// Confirms a pending purchase for the id through the controller; it does nothing before
    /// initialization or for an unknown id.
    /// </summary>
    public void FinalizePurchase(string product)
    {
        if (controller == null)
        {
            return;
        }

        Product p = GetProductById(product);
        if (p != null)
        {
            controller.ConfirmPendingPurchase(p);
        }
    }

    /// <summary>
    /// A valid result with "error_code" counts as a failure using its "error_message". Otherwise
    /// the purchase token is consumed through a Graph API POST using the current access token, and
    /// the outcome arrives in HandleConsumeFacebookProduct. Both failure paths unblock input and
    /// clear currentPurchase.
    /// </summary>
    public void HandlePayFacebookProductResult(IPayResult result)
    {
        if (FacebookUtility.ResultValid(result))
        {
            GameDebug.Log(result.RawResult);
            if (result.ResultDictionary.ContainsKey("error_code"))
            {
                CitrusEventManager.instance.Raise(new BlockUserInput(false));
                ProcessFailure(currentPurchase, result.ResultDictionary["error_message"] as string);
                currentPurchase = String.Empty;
            }
            else
            {
                FB.API("/" + result.ResultDictionary["purchase_token"] + "/consume?" + "access_token=" + AccessToken.CurrentAccessToken.TokenString,
                                HttpMethod.POST,
                                HandleConsumeFacebookProduct);
            }
        }
        else
        {
            CitrusEventManager.instance.Raise(new BlockUserInput(false));
            ProcessFailure(currentPurchase, "Result_Not_Valid");
            currentPurchase = String.Empty;
        }
    }

    /// <summary>
    /// Only logs the raw Graph result when it is valid; nothing is stored.
    /// </summary>
    public void HandleRetriveFacebookProducts(IGraphResult result)
    {
        if (FacebookUtility.ResultValid(result))
        {
            GameDebug.Log(result.RawResult);
        }
    }

    /// <summary>
    /// The gift for currentPurchase is granted only when the consume response has "success" true,
    /// after which all user data is uploaded. Every path unblocks input and clears currentPurchase,
    /// so a later Facebook payment starts clean.
    /// </summary>
    public void HandleConsumeFacebookProduct(IGraphResult result)
    {
        if (FacebookUtility.ResultValid(result))
        {
            JSONObject obj = new JSONObject(result.RawResult);
            if (obj.GetField("success").b)
            {
                UserSocialManager.Instance.GrantGift(null, currentPurchase, false, false);
                CitrusEventManager.instance.Raise(new BlockUserInput(false));
                Singleton<NetworkHost>.Instance.UploadAllUserData();
                currentPurchase = String.Empty;
            }
            else
            {
                CitrusEventManager.instance.Raise(new BlockUserInput(false));
                ProcessFailure(currentPurchase, "Consume_Fail");
                currentPurchase = String.Empty;
            }
        }
        else
        {
            CitrusEventManager.instance.Raise(new BlockUserInput(false));
            ProcessFailure(currentPurchase, "Result_Not_Valid");
            currentPurchase = String.Empty;
        }
    }

    /// <summary>
    /// The counter is decremented before the validity check, so it drops on every callback, valid
    /// or not. The list is replaced only on a valid result; if "data" is not a List&lt;object&gt;,
    /// the cast yields null.
    /// </summary>
    public void HandleFetchUnconsumedProducts(IGraphResult result)
    {
        --Singleton<NetworkHost>.Instance.currentProcesses;
        if (FacebookUtility.ResultValid(result))
        {
            unfinishedProducts = result.ResultDictionary["data"] as List<object>;
        }
    }

    /// <summary>
    /// Each entry point logs the start to BI, blocks input and sets the ads IAP flag before
    /// PurchaseIAP. The failure paths in PurchaseIAP, OnPurchaseFailed and RestorePurchases clear
    /// the block and the flag again.
    /// </summary>
    public void ProcessPayment(float price, string id, int coinValue)
    {
        BIUtility.Instance.StartPurchaseIAP(id, price, coinValue);
        CitrusEventManager.instance.Raise(new BlockUserInput(true));
        AdsUtility.Instance.SwitchIAPStatus(true);
        PurchaseIAP(id);
    }

    /// <summary>
    /// PackIndex selects the same slot in all three pack arrays and must be 0 to 6. For example,
    /// index 1 starts sweetsale at 3.99 with value 500 and 6 hammers.
    /// </summary>
    public void ProcessPayment(int PackIndex)
    {
        string productId = PackProductId[PackIndex];
        float Price = PackPrice[PackIndex];
        int nValue = PackReward[PackIndex][0];
        int nHammer = PackReward[PackIndex][1];
        BIUtility.Instance.StartPurchaseIAP(productId, Price, nValue, nHammer);
        CitrusEventManager.instance.Raise(new BlockUserInput(true));
        AdsUtility.Instance.SwitchIAPStatus(true);
        PurchaseIAP(productId);
    }

    /// <summary>
    /// Same flow for shop packs, with PackIndex from 0 to 3; index 3 starts giantpack at 24.99 with
    /// value 2000 and 6 hammers.
    /// </summary>
    public void ProcessShopPackPayment(int PackIndex)
    {
        string productId = ShopPackItems[PackIndex];
        float Price = ShopPackPrice[PackIndex];
        int nValue = ShopPackReward[PackIndex][0];
        int nHammer = ShopPackReward[PackIndex][1];
        BIUtility.Instance.StartPurchaseIAP(productId, Price, nValue, nHammer);
        CitrusEventManager.instance.Raise(new BlockUserInput(true));
        AdsUtility.Instance.SwitchIAPStatus(true);
        PurchaseIAP(productId);
    }

    /// <summary>
    /// Same flow for hot packs, with PackIndex from 0 to 3; index 0 starts welcomepack at 1.99 with
    /// value 200 and 1 hammer.
    /// </summary>
    public void ProcessHotPackPayment(int PackIndex)
    {
        string productId = HotPackItems[PackIndex];
        float Price = HotPackPrice[PackIndex];
        int nValue = HotPackReward[PackIndex][0];
        int nHammer = HotPackReward[PackIndex][1];
        BIUtility.Instance.StartPurchaseIAP(productId, Price, nValue, nHammer);
        CitrusEventManager.instance.Raise(new BlockUserInput(true));
        AdsUtility.Instance.SwitchIAPStatus(true);
        PurchaseIAP(productId);
    }

    /// <summary>
    /// Price is in hundredths, and the hammer count is Counts[2] only when there are more than two
    /// counts. Counts {300,5,2} give value 300 and 2 hammers, while {300,5} give 0 hammers.
    /// ProcessPurchase reads Counts[0] as the value too.
    /// </summary>
    public void ProcessPackSalePayment(GameDataPackSale sale)
    {
        string productId = sale.PlayId;
        float Price = ((float)sale.Price) / 100.0f;
        int nValue = sale.Counts[0];
        int nHammer = sale.Counts.Count <= 2 ? 0 : sale.Counts[2];
        BIUtility.Instance.StartPurchaseIAP(productId, Price, nValue, nHammer);
        CitrusEventManager.instance.Raise(new BlockUserInput(true));
        AdsUtility.Instance.SwitchIAPStatus(true);
        PurchaseIAP(productId);
    }

    /// <summary>
    /// The BI failure record needs a non-empty orderId, and every call in this class passes none,
    /// so here only the persistent failure counter is incremented.
    /// </summary>
    public void ProcessFailure(string productId, string reason, string orderId = "")
    {
        if (!string.IsNullOrEmpty(orderId))
        {
            // BI 记录支付失败
            BIUtility.Instance.FailIAP(productId, reason, orderId);
        }

        int nFailCount = UserStatusManager.Instance.GetFailPurchaseCount();
        UserStatusManager.Instance.SetFailPurchaseCount(nFailCount + 1);
    }

    /// <summary>
    /// A success resets both the current and the last failure counters to zero after reporting the
    /// purchase to BI.
    /// </summary>
    public void ProcessSuccess(string transactionId, string productId, string receipt, int coinValue, float price, bool bVerify = true, bool bSandBox = false, int hammer = 0)
    {
        BIUtility.Instance.PurchaseIAP(transactionId, productId, receipt, coinValue, price, bVerify, bSandBox, hammer);
        UserStatusManager.Instance.SetFailPurchaseCount(0);
        UserStatusManager.Instance.SetLastFailPurchaseCount(0);
    }

    /// <summary>
    /// Restore goes through the Apple extension. The callback sets Restore whether the result is
    /// true or false, so crRestoreProcess still drains saved records after a failed restore. A
    /// false result only clears the input block.
    /// </summary>
    public void RestorePurchases()
    {
        restoreStatus = RestoreStatus.Start;
        if (controller == null)
        {
            restoreStatus = RestoreStatus.Finish;
            CitrusEventManager.instance.Raise(new BlockUserInput(false));
            AdsUtility.Instance.SwitchIAPStatus(false);
            return;
        }
        // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
        // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
        Debug.Log("RestorePurchases started ...");

        // iOS StoreKit
        var apple = extensions.GetExtension<IAppleExtensions>();
        apple.RestoreTransactions((result) =>
        {
            GameDebug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            restoreStatus = RestoreStatus.Restore;
            if (result == false)
            {
                CitrusEventManager.instance.Raise(new BlockUserInput(false));
                AdsUtility.Instance.SwitchIAPStatus(false);
            }
        });
    }

    /// <summary>
    /// Blocks input, starts the restore, then polls each frame until the status is Restore or
    /// Finish. Finish means there was no controller; RestorePurchases has already unblocked input,
    /// so the coroutine simply ends.
    /// </summary>
    public IEnumerator crRestoreProcess()
    {
        CitrusEventManager.instance.Raise(new BlockUserInput(true));
        AdsUtility.Instance.SwitchIAPStatus(true);

        RestorePurchases();

        while (restoreStatus != RestoreStatus.Restore && restoreStatus != RestoreStatus.Finish)
            yield return null;

        if (restoreStatus == RestoreStatus.Finish)
            yield break;

        if (restoreStatus == RestoreStatus.Restore)
        {
            int iapCount = 0;

            // Each pass removes the record it picks, so the loop ends once the saved dictionary is
            // empty. Records are taken one at a time and each verification is awaited before the
            // next begins.
            while (UserSocialManager.Instance.SocialSave.VerityIAPDic.Count > 0)
            {
                CitrusEventManager.instance.Raise(new BlockUserInput(true));
                AdsUtility.Instance.SwitchIAPStatus(true);

                IAPData data = null;

                // Only the first key is read and the loop breaks at once; removal happens after
                // enumeration, because changing a dictionary while enumerating it throws.
                foreach (string key in UserSocialManager.Instance.SocialSave.VerityIAPDic.Keys)
                {
                    data = UserSocialManager.Instance.SocialSave.VerityIAPDic[key] as IAPData;
                    break;
                }

                // Records not waiting for verification, records without tokens, a no-ads record
                // the player already owns and a renew-card record while subscribed are discarded
                // unverified. Only the remaining records count towards iapCount.
                if (data.State != IAPData.IAPState.FinishPurchase && data.State != IAPData.IAPState.BeginVerify)
                {
                    //End
                    UserSocialManager.Instance.SocialSave.VerityIAPDic.Remove(data.Receipt);
                }
                else if (data.tokens.Count == 0)
                {
                    //End
                    UserSocialManager.Instance.SocialSave.VerityIAPDic.Remove(data.Receipt);
                }
                else if (data.ItemID == NoAdsPack && UserStatusManager.Instance.GetNoAdsPurchase() > 0)
                {
                    UserSocialManager.Instance.SocialSave.VerityIAPDic.Remove(data.Receipt);
                }
                else if (data.ItemID == RenewWeeklyCardPack && Singleton<NetworkHost>.Instance.iapController.bInSubscription)
                {
                    UserSocialManager.Instance.SocialSave.VerityIAPDic.Remove(data.Receipt);
                }
                else
                {
                    ++iapCount;
                    GameDebug.Log("I am dealing with one unfinished IAP");

                    GameInitLoading.Instance.bDealingIAPs = true;
                    Singleton<NetworkHost>.Instance.currentReceiptID = data.Receipt;
                    UnityScene.GetCurrentSceneWithCommonPopups().StartCoroutine(UserSocialManager.Instance.crVerify(data.Receipt, data.tokens, data.ItemID));

                    // The state is changed outside this coroutine; it is polled each frame until
                    // the record leaves FinishPurchase and BeginVerify, and then bDealingIAPs must
                    // also clear before the next record.
                    while (data.State == IAPData.IAPState.FinishPurchase || data.State == IAPData.IAPState.BeginVerify)
                        yield return null;

                    UserSocialManager.Instance.SocialSave.VerityIAPDic.Remove(data.Receipt);
                    while (GameInitLoading.Instance.bDealingIAPs)
                        yield return null;
                }
            }

            // Saves once after all records are handled. The one-second wait keeps restoreStatus at
            // Restore briefly before it returns to None.
            UserSocialManager.Instance.SocialSave.Save();

            CitrusEventManager.instance.Raise(new BlockUserInput(false));
            AdsUtility.Instance.SwitchIAPStatus(false);

            if (iapCount == 0)
                CitrusEventManager.instance.Raise(new ShowMessageEvent("You have no items to be restored", null));

            yield return new WaitForSeconds(1.0f);
            restoreStatus = RestoreStatus.None;
        }
    }
    //--------------------------------------------------------------------------
    private bool checkIfProductIsAvailableForSubscriptionManager(string receipt)
    {
        // Reports whether a receipt carries what SubscriptionManager needs. It requires "Store"
        // and "Payload" keys. For Google Play it must decode json, then developerPayload
        // containing both "is_free_trial" and "has_introductory_price_trial". Apple and Mac App
        // Store receipts pass as soon as the payload is present, and any other store fails.
        var receipt_wrapper = (Dictionary<string, object>)MiniJson.JsonDecode(receipt);
        if (!receipt_wrapper.ContainsKey("Store") || !receipt_wrapper.ContainsKey("Payload"))
        {
            Debug.Log("The product receipt does not contain enough information");
            return false;
        }
        var store = (string)receipt_wrapper["Store"];
        var payload = (string)receipt_wrapper["Payload"];

        // A null payload, or a store name matching none of the cases, returns false.
        if (payload != null)
        {
            switch (store)
            {
                case GooglePlay.Name:
                    {
                        var payload_wrapper = (Dictionary<string, object>)MiniJson.JsonDecode(payload);
                        if (!payload_wrapper.ContainsKey("json"))
                        {
                            Debug.Log("The product receipt does not contain enough information, the 'json' field is missing");
                            return false;
                        }
                        // The "json" field is itself a JSON string and is decoded again to reach
                        // developerPayload, which is yet another JSON string decoded below.
                        var original_json_payload_wrapper = (Dictionary<string, object>)MiniJson.JsonDecode((string)payload_wrapper["json"]);
                        if (original_json_payload_wrapper != null && !original_json_payload_wrapper.ContainsKey("developerPayload"))
                        {
                            Debug.Log("The product receipt does not contain enough information, the 'developerPayload' field is missing");
                            return false;
                        }
                        var developerPayloadJSON = (string)original_json_payload_wrapper["developerPayload"];
                        var developerPayload_wrapper = (Dictionary<string, object>)MiniJson.JsonDecode(developerPayloadJSON);
                        if (developerPayload_wrapper == null || !developerPayload_wrapper.ContainsKey("is_free_trial") || !developerPayload_wrapper.ContainsKey("has_introductory_price_trial"))
                        {
                            Debug.Log("The product receipt does not contain enough information, the product is not purchased using 1.19 or later");
                            return false;
                        }
                        return true;
                    }
                case AppleAppStore.Name:
                case MacAppStore.Name:
                    {
                        return true;
                    }
                default:
                    {
                        return false;
                    }
            }
        }
        return false;
    }
}
