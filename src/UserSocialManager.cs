/*
 * Keeps one shared social and purchase manager for the current user, backed by a persisted
 * UserSocial store held in SocialSave. Friend lookups read that store, queue unknown ids in
 * waitingFriendInfoIds, and NetworkHost fetches the queue; later results are removed from it
 * through SetWaitingFriendInfoIds. Purchases come in through crVerify, which marks the current
 * receipt, posts it for server checking, waits up to five seconds, then hands off to
 * ReceiveIAP_Pack. ReceiveIAP_Pack calls GrantGift only while the receipt is still waiting;
 * GrantGift picks a reward routine by item id, reports the sale, and updates the lifetime purchase
 * counters. The reward coroutines add items, upload user data and hold until their popup closes
 * before raising the follow-up view event.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PelviRio;
using System;
using MiniJSON;
using UnityEngine.Purchasing;

public class UserSocialManager
{
    /// <summary>
    /// Created lazily by Instance on first access; stays null until then.
    /// </summary>
    private static UserSocialManager sSelf = null;
    /// <summary>
    /// Friend ids that were asked for but not found in the local store. Entries are unique because
    /// GetFriendInfo checks Contains before adding, and FetchWaitingFriendInfos sends the whole
    /// list in one request.
    /// </summary>
    private List<string> waitingFriendInfoIds = new List<string>();

    /// <summary>
    /// Persistent store for friend data and for the IAP receipt dictionary; it is built for
    /// whichever user UserStatusManager reports at Init time.
    /// </summary>
    public UserSocial SocialSave;

    public UserSocialManager()
    {

    }

    /// <summary>
    /// Lazy singleton: the first read builds the manager and runs Init, so UserStatusManager must
    /// already have a current user at that moment.
    /// </summary>
    public static UserSocialManager Instance
    {
        get
        {
            if (sSelf == null)
            {
                sSelf = new UserSocialManager();
                sSelf.Init();
            }
            return sSelf;
        }
    }

    protected void Init()
    {
        // Binds the store to the user current at first access; a later change of user is not
        // picked up here.
        SocialSave = new UserSocial(UserStatusManager.Instance.GetCurrentUser());
    }

    public void SaveData()
    {
        SocialSave.Save();
    }

    /// <summary>
    /// Returns a FriendInfo built fresh from the player's own icon and name when the id is the
    /// current user. Any other id is read from the local store, and on a miss it is queued once for
    /// a network fetch. The returned value is whatever TrytoGetFriendInfo left in its out
    /// parameter, so callers check for null.
    /// </summary>
    public FriendInfo GetFriendInfo(string id, bool immediately = true)
    {
        FriendInfo ret;
        // An ordinal compare equal to zero means exact equality, so the player's own id never
        // reaches the store or the waiting queue.
        if (string.Compare(id, UserStatusManager.Instance.GetCurrentUserId()) == 0)//if is yoursefl
        {
            ret = new FriendInfo();
            ret.Icon = UserStatusManager.Instance.GetIcon();
            ret.Name = UserStatusManager.Instance.GetName();
            return ret;
        }
        if (!SocialSave.TrytoGetFriendInfo(id, out ret))
        {
            if (!waitingFriendInfoIds.Contains(id))
            {
                waitingFriendInfoIds.Add(id);
            }
            if (immediately)
            {
            }               
        }
        return ret;
    }

    /// <summary>
    /// Drops from the waiting queue every id that came back in the fetched list. The loop ends
    /// early once the queue is empty; for example, two waiting ids matched by the first two of ten
    /// friends leave the other eight unchecked.
    /// </summary>
    public void SetWaitingFriendInfoIds(List<FriendInfo> friends)
    {
        for (int i = 0; waitingFriendInfoIds.Count > 0 && friends.Count > i; i++)
        {
            FriendInfo f = friends[i];
            if (waitingFriendInfoIds.Contains(f.UDID))
            {
                waitingFriendInfoIds.Remove(f.UDID);
            }
        }
    }

    /// <summary>
    /// An empty queue sends no request at all.
    /// </summary>
    public void FetchWaitingFriendInfos()
    {
        if (waitingFriendInfoIds.Count > 0)
        {
            PelviRio.Singleton<NetworkHost>.Instance.FetchFriends(waitingFriendInfoIds);
        }
    }

    /// <summary>
    /// Asks the network for every stored friend id, not just the missing ones; nothing is sent when
    /// there are no stored friends.
    /// </summary>
    public void FetchAllFriendInfos()
    {
        if (SocialSave.FriendIDs.Count > 0)
        {
            PelviRio.Singleton<NetworkHost>.Instance.FetchFriends(SocialSave.FriendIDs);
        }
    }

    /// <summary>
    /// Builds a leaderboard from the stored friend ids. Each lookup may queue unknown ids as a side
    /// effect, and null results are left out. The result is ordered by Progress descending, then
    /// TotalStar descending.
    /// </summary>
    public List<FriendInfo> GetFriendsRank()
    {
        //get friend data from the player pool
        List<string> friendIds = SocialSave.FriendIDs;

        List<FriendInfo> infos = new List<FriendInfo>();
        for (int i = 0; i < friendIds.Count; i++)
        {
            string id = friendIds[i];
            FriendInfo info = GetFriendInfo(id, true);
            if (info != null)
            {
                infos.Add(info);
            }
        }

        // Selection sort: each pass scans the remaining entries for the best one, moves it to the
        // output and removes it, which costs about n squared comparisons.
        List<FriendInfo> ret_Infos = new List<FriendInfo>();

        //sorting
        while (infos.Count > 0)
        {
            FriendInfo max = null;

            foreach (FriendInfo t in infos)
            {
                // The first entry seeds the maximum; later entries replace it only when strictly
                // better. Fully tied friends therefore keep their original list order.
                if (max == null)
                {
                    max = t;
                    continue;
                }

                if (t.Progress > max.Progress)
                {
                    max = t;
                }
                else if (t.Progress == max.Progress)
                {
                    if (t.TotalStar > max.TotalStar)
                    {
                        max = t;
                    }
                }
            }

            ret_Infos.Add(max);
            infos.Remove(max);
        }

        return ret_Infos;
    }

    /// <summary>
    /// Maps an ordered list of scores to FriendInfo in the same order. An id the lookup cannot
    /// resolve gets a placeholder that carries only its UDID, so the output always has exactly one
    /// entry per score.
    /// </summary>
    public List<FriendInfo> GetLevelRank(int levelId, List<FriendScore> scores)
    {
        List<FriendInfo> Infos = new List<FriendInfo>();

        for (int i = 0; i < scores.Count; i++)
        {
            string id = scores[i].UDID;
            FriendInfo Info = GetFriendInfo(id);
            if (Info == null)
            {
                Info = new FriendInfo();
                Info.UDID = id;
            }

            Infos.Add(Info);
        }

        return Infos;
    }

    /// <summary>
    /// Sorts scores by numeric value, highest first, on a copy so the caller's list is left
    /// untouched, then resolves them to FriendInfo through GetLevelRank.
    /// </summary>
    public List<FriendInfo> GetFriendsLevelRank(int levelId, List<FriendScore> scores)
    {
        List<FriendScore> copyScores = new List<FriendScore>(scores.ToArray());
        List<FriendScore> sortedScores = new List<FriendScore>();

        while (copyScores.Count > 0)
        {
            FriendScore max = null;

            foreach (FriendScore score in copyScores)
            {
                if (max == null)
                {
                    max = score;
                    continue;
                }
                // Scores are strings parsed on every comparison; int.Parse throws on text that is
                // not a whole number. Because the test is strict, equal scores keep their input
                // order: "50","120","120" becomes the first 120, the second 120, then 50.
                if (int.Parse(score.Score) > int.Parse(max.Score))
                {
                    max = score;
                }
            }

            copyScores.Remove(max);
            sortedScores.Add(max);
        }

        return GetLevelRank(levelId, sortedScores);
    }

    public void UpdatePerDay()
    {
        SocialSave.UpdatePerDay();
    }

    /// <summary>
    /// Purges receipts whose state no longer needs tracking and then saves the store.
    /// </summary>
    public void RemoveFinishedIAPData()
    {
        // Keys are gathered first because removing entries from a Dictionary while enumerating its
        // Keys throws InvalidOperationException.
        List<string> removeKeys = new List<string>();
        foreach (string key in SocialSave.VerityIAPDic.Keys)
        {           
            if (CanBeRemoved(key))
            {
                removeKeys.Add(key);
            }
        }

        for (int i = 0; i < removeKeys.Count; ++i)
        {
            SocialSave.VerityIAPDic.Remove(removeKeys[i]);
        }
        removeKeys.Clear();

        SocialSave.Save();
    }

    /// <summary>
    /// Receipts still being verified or waiting to finish their purchase are kept; every other
    /// state, including Verified, Failed and End, can be dropped.
    /// </summary>
    private bool CanBeRemoved(string receipt)
    {
        IAPData.IAPState state = SocialSave.GetIAPState(receipt);
        if (state == IAPData.IAPState.BeginVerify || state == IAPData.IAPState.FinishPurchase)
        {
            return false;
        }

        return true;
    }

    private void VerityIAP(string receipt)
    {
        IAPData data = SocialSave.VerityIAPDic[receipt];
        IAPData.IAPState state = SocialSave.GetIAPState(receipt);
        switch (state)
        {
            case IAPData.IAPState.BeginVerify:
                PelviRio.Singleton<NetworkHost>.Instance.PurchaseItem(data.ItemID, receipt, data.tokens);
                break;
            case IAPData.IAPState.DelayPurchase:
                break;
        }
    }

    public void RefundIAP_Pack(string receipt)
    {
    }

    /// <summary>
    /// Grants the item recorded for the receipt only while the store still reports that receipt as
    /// waiting. The user data upload and the input unblock run in every case, so the UI is released
    /// even when nothing was granted.
    /// </summary>
    public void ReceiveIAP_Pack(string receipt, Dictionary<string, string> extra, bool bVerify = false, bool bSandBox = false)
    {
        if (SocialSave.ReceiptWaiting(receipt))
        {
            IAPData data = SocialSave.VerityIAPDic[receipt];
            string itemId = data.ItemID;
            GrantGift(extra, itemId, bVerify, bSandBox);
        }

        PelviRio.Singleton<NetworkHost>.Instance.UploadAllUserData(false);
        PelviRio.CitrusEventManager.instance.Raise(new BlockUserInput(false, true));
    }

    /// <summary>
    /// Applies the reward for a bought item and records the sale. The if-chain is checked in order:
    /// the two weekly card ids, the pack-sale prefix, the three pack lists, the unlimited and
    /// no-ads ids, and finally diamond bundles looked up by id. Within a branch, price is in cents
    /// and dollarPrice in dollars; both feed the counters after the chain.
    /// </summary>
    public void GrantGift(Dictionary<string, string> extra, string ItemID, bool bVerify = false, bool bSandBox = false)
    {
        int price = 0;
        float dollarPrice = 0.0f;
        string transactionId = string.Empty;
        string fullReceipt = string.Empty;
        // Both extras are optional; a missing key leaves an empty string for the analytics report.
        if(extra.ContainsKey("transactionId"))
        {
            transactionId = extra["transactionId"];
        }
        if(extra.ContainsKey("fullReceipt"))
        {
            fullReceipt = extra["fullReceipt"];
        }

        if (ItemID == "600162.renewweeklycard")
        {
            dollarPrice = 3.99f;
            price = 399;
            // The renew card's reward is started as a coroutine on the current scene, so
            // ProcessSuccess and the weekly counter below run before that coroutine finishes.
            UnityScene.GetCurrentScene().StartCoroutine(crExecuteRenewWeeklyCardPurchase());
            PelviRio.Singleton<NetworkHost>.Instance.iapController.ProcessSuccess(transactionId, ItemID, fullReceipt, 1000, dollarPrice, bVerify, bSandBox);
            {
                var newValue = UserStatusManager.Instance.GetTotalWeekly() + 1;
                UserStatusManager.Instance.SetTotalWeekly(newValue);
            }
        }
        else if (ItemID == "600162.weeklycard")
        {
            dollarPrice = 2.99f;
            price = 299;
            ExecuteWeeklyCardPurchase();
            PelviRio.Singleton<NetworkHost>.Instance.iapController.ProcessSuccess(transactionId, ItemID, fullReceipt, 700, dollarPrice, bVerify, bSandBox);
            {
                var newValue = UserStatusManager.Instance.GetTotalWeekly() + 1;
                UserStatusManager.Instance.SetTotalWeekly(newValue);
            }
        }
        else if (ItemID.StartsWith("600162.packsale"))
        {
            GameDataPackSale sale = GameUtility.GetPackageSale(ItemID);
            if (sale == null)
            {
                GameDebug.Log ("Unable to find the package");
                return;
            }
            price = sale.Price;
            // Sale prices are stored in cents, so Price 499 gives a dollarPrice of 4.99. The last
            // ProcessSuccess argument is Counts[1] when the list has two or more entries, and 0
            // otherwise.
            dollarPrice = price / 100.0f;
            UnityScene.GetCurrentScene ().StartCoroutine (crExecutePackSale (sale));
            PelviRio.Singleton<NetworkHost>.Instance.iapController.ProcessSuccess(transactionId, ItemID, fullReceipt, sale.Counts[0], dollarPrice, bVerify, bSandBox, sale.Counts.Count <= 1 ? 0 : sale.Counts[1]);
        }
        else if (UnityIAPController.PackProductId.Contains(ItemID))
        {
            // The three list branches share one shape: the index within the list selects the price
            // and the reward row, reward [0] is reported as the main amount and reward [1] as the
            // extra one. The price is turned into cents with a truncating int cast.
            int index = GameUtility.GetPackageIndex(ItemID);
            dollarPrice = UnityIAPController.PackPrice[index];
            price = (int)(dollarPrice * 100);
            UnityScene.GetCurrentScene ().StartCoroutine (crExecutePackPurchase (index));
            PelviRio.Singleton<NetworkHost>.Instance.iapController.ProcessSuccess(transactionId, ItemID, fullReceipt, UnityIAPController.PackReward[index][0], dollarPrice, bVerify, bSandBox, UnityIAPController.PackReward[index][1]);
        }
        else if (UnityIAPController.ShopPackItems.Contains(ItemID))
        {
            int index = GameUtility.GetShopPackageIndex(ItemID);
            dollarPrice = UnityIAPController.ShopPackPrice[index];
            price = (int)(dollarPrice * 100);
            UnityScene.GetCurrentScene ().StartCoroutine (crExecuteShopPackPurchase (index));
            PelviRio.Singleton<NetworkHost>.Instance.iapController.ProcessSuccess(transactionId, ItemID, fullReceipt, UnityIAPController.ShopPackReward[index][0], dollarPrice, bVerify, bSandBox, UnityIAPController.ShopPackReward[index][1]);
        }
        else if (UnityIAPController.HotPackItems.Contains(ItemID))
        {
            int index = GameUtility.GetHotPackageIndex(ItemID);
            dollarPrice = UnityIAPController.HotPackPrice[index];
            price = (int)(dollarPrice * 100);
            UnityScene.GetCurrentScene ().StartCoroutine (crExecuteHotPackPurchase (index));
            PelviRio.Singleton<NetworkHost>.Instance.iapController.ProcessSuccess(transactionId, ItemID, fullReceipt, UnityIAPController.HotPackReward[index][0], dollarPrice, bVerify, bSandBox, UnityIAPController.HotPackReward[index][1]);
        }
        else if (ItemID == "600162.unlimitedone2")
        {
            dollarPrice = 1.99f;
            price = 199;
            // Both unlimited items share one grant routine, which picks its multiplier from the
            // exact id.
            ExecuteUnlimitedOne(ItemID);
            PelviRio.Singleton<NetworkHost>.Instance.iapController.ProcessSuccess(transactionId, ItemID, fullReceipt, 0, 1.99f, bVerify, bSandBox);
        }
        else if (ItemID == "600162.unlimitedone")
        {
            dollarPrice = 0.99f;
            price = 99;
            ExecuteUnlimitedOne(ItemID);
            PelviRio.Singleton<NetworkHost>.Instance.iapController.ProcessSuccess(transactionId, ItemID, fullReceipt, 0, 0.99f, bVerify, bSandBox);
        }
        else if (ItemID == "600162.com.candy.cube.blast.removeads.199")
        {
            dollarPrice = 2.99f;
            price = 299;
            UnityScene.GetCurrentScene().StartCoroutine(crExecuteNoAds());
            PelviRio.Singleton<NetworkHost>.Instance.iapController.ProcessSuccess(transactionId, ItemID, fullReceipt, 0, 2.99f, bVerify, bSandBox);
        }
        else if (ItemID == "600162.noads")
        {
            dollarPrice = 1.99f;
            price = 199;
            UnityScene.GetCurrentScene().StartCoroutine(crExecuteNoAds());
            PelviRio.Singleton<NetworkHost>.Instance.iapController.ProcessSuccess(transactionId, ItemID, fullReceipt, 0, 1.99f, bVerify, bSandBox);
        }
        else
        {
            // Fallback for diamond bundles. A "_2x" suffix doubles the amount and is stripped
            // before the data lookup, so "x_2x" reads the data for "x": a bundle of 100 diamonds
            // grants 200.
            int multiply = 1;
            if (ItemID.EndsWith("_2x"))
            {
                multiply = 2;
                UserStatusManager.Instance.PurchasedDoubleCoin(GameUtility.SwitchDiamondIdToInt(ItemID.Replace("_2x", string.Empty)));
            }
            GameDataDiamond model = GameDiamondManager.Instance.GetDiamondDataByItemId(ItemID.Replace("_2x", string.Empty));
            // An unknown id grants nothing here, yet still reaches the counters below with price
            // 0, so the purchase count goes up while the total value does not.
            if(model != null)
            {
                GameSoundManager.Instance.PlaySFX(GameSoundManager.Instance.earnDiamondSoundName);
                UserItemManager.Instance.AddItem(1, model.diamondInformation.Diamond * multiply);
                PelviRio.CitrusEventManager.instance.Raise(new ResourceUpdateEvent());        
                PelviRio.Singleton<NetworkHost>.Instance.iapController.ProcessSuccess(transactionId, ItemID, fullReceipt, model.diamondInformation.Diamond * multiply, model.diamondInformation.Price, bVerify, bSandBox);
                // The price is stored in cents by truncation, e.g. 2.00 becomes 200.
                price = (int)(model.diamondInformation.Price * 100);
                dollarPrice = model.diamondInformation.Price;

                // The purchase is tallied against the reason the diamond shop was opened, held in
                // UserStatusManager.currentDiamondStatus; other reasons are not counted.
                if (UserStatusManager.currentDiamondStatus == UserStatusManager.DiamondStatus.refill_lives)
                {
                    UserStatusManager.Instance.SetTotalStaminaIAPTime(UserStatusManager.Instance.GetTotalStaminaIAPTime() + 1);
                }
                else if (UserStatusManager.currentDiamondStatus == UserStatusManager.DiamondStatus.buy_items)
                {
                    UserStatusManager.Instance.SetTotalHammerIAPTime(UserStatusManager.Instance.GetTotalHammerIAPTime() + 1);
                }

                if (model.diamondInformation.Unlimited == 1)
                {
                    UserStatusManager.Instance.AddUnlimited();
                    PelviRio.CitrusEventManager.instance.Raise(new DiamondPurchaseSucceedEvent(true, model.diamondInformation.Diamond * multiply));
                }
                else
                {
                    PelviRio.CitrusEventManager.instance.Raise(new DiamondPurchaseSucceedEvent(false, model.diamondInformation.Diamond * multiply));                    
                }                
            }          
        }
        // Every branch that gets this far adds one to the purchase count and its cents to the
        // lifetime total, then saves.
        int IAPCount = UserStatusManager.Instance.GetIAPCount();
        int IAPValue = UserStatusManager.Instance.GetIAPValue();
        UserStatusManager.Instance.SetIAPCount(IAPCount + 1);
        UserStatusManager.Instance.SetIAPValue(IAPValue + price);
        UserStatusManager.Instance.SaveData();
        // Checked after every purchase, not only no-ads ones, because weekly cards and pack sales
        // also set the no-ads flag.
        if (UserStatusManager.Instance.GetNoAdsPurchase() > 0)
        {
            AdsUtility.Instance.HideBanner();
        }
        // Keeps the largest single purchase in cents.
        if (price > UserStatusManager.Instance.GetIAPMax())
        {
            UserStatusManager.Instance.SetIAPMax(price);
        }
        if (UnityScene.GetCurrentScene().CurrentSceneType == UnityScene.SceneType.GamePuzzleMain)
        {
            GameMain.Instance.AddTotalIAP(dollarPrice);
        }

        UserStatusManager.Instance.SetLastIAPTick(UnbiasedTime.Instance.Now().Ticks);
        NotificationUtility.Instance.ResetAllNotification();
    }

    /// <summary>
    /// Pays out the stored count of instant card bonuses one at a time, 300 of item 1 each. The
    /// count is saved after each step, so an interrupted run resumes with only the remaining
    /// bonuses. Between payouts it waits until the card reward view is closed.
    /// </summary>
    public IEnumerator crExecuteWeeklyCardInstantReward()
    {
        int count = UserStatusManager.Instance.GetSubscriptionInstantBonusTime();
        while (count > 0)
        {
            PelviRio.CitrusEventManager.instance.Raise(new ShowCardRewardEvent(-1));
            UserItemManager.Instance.AddItem(1, 300, AnalysisConstant.ETrigger.WeeklyCard.ToString());

            PelviRio.CitrusEventManager.instance.Raise(new ResourceUpdateEvent());
            GameSoundManager.Instance.PlaySFX(GameSoundManager.Instance.earnDiamondSoundName);

            --count;
            UserStatusManager.Instance.SetSubscriptionInstantBonusTime(count);
            while (UnityScene.GetCurrentSceneWithCommonPopups().HaveCardRewardView())
            {
                yield return null;
            }
        }
        yield return null;
    }

    /// <summary>
    /// Grants the renewed weekly card. With a receipt, t1 is the subscription expiry minus 7 days;
    /// without one it is the current unbiased time. It then runs the instant bonuses and gives the
    /// day-one reward only if that reward was not already claimed.
    /// </summary>
    public IEnumerator crExecuteRenewWeeklyCardPurchase()
    {
        PelviRio.Singleton<NetworkHost>.Instance.iapController.bInSubscription = true;
        UnityEngine.Purchasing.Product Product = PelviRio.Singleton<NetworkHost>.Instance.iapController.GetProductById("600162.renewweeklycard");

        DateTime t1;
        long t1Ticks;
        if (Product != null && Product.hasReceipt)
        {
            SubscriptionManager p = new SubscriptionManager(Product, null);
            SubscriptionInfo info = p.getSubscriptionInfo();
            // The expiry is moved back one week to the start of the period, then shifted by the
            // local minus UTC offset. With an expiry of the 10th at 12:00 and a +8h offset, t1
            // becomes the 3rd at 20:00.
            t1 = (info.getExpireDate().AddDays(-7) + (DateTime.Now - DateTime.UtcNow));
            t1Ticks = t1.Ticks;
            UserStatusManager.Instance.SetWeeklyCardTick1(t1Ticks);//new subscription, initial t1 since we rebuy the subscription
            UserStatusManager.Instance.UpdateSubscriptionInfo(t1Ticks);
        }
        else
        {
            t1 = UnbiasedTime.Instance.Now();
            t1Ticks = t1.Ticks;
        }

        // Yielding on the nested coroutine makes the rest of this method wait until all instant
        // bonuses are paid and their views closed.
        yield return UnityScene.GetCurrentScene().StartCoroutine(crExecuteWeeklyCardInstantReward()); //special bonus set only once

        // Status1 at 0 marks the first-day reward as unclaimed; setting it to 1 prevents a second
        // grant. The day index shown is the number of days since t1, kept within 0 to 7; a value
        // of 9 is shown as 7.
        if (UserStatusManager.Instance.GetWeeklyCardStatus1() == 0)
        {
            UserItemManager.Instance.AddItem(1, 100, AnalysisConstant.ETrigger.WeeklyCard.ToString());
            UserStatusManager.Instance.SetWeeklyCardStatus1(1);
            int nextday = (int)GameUtility.CalculateTheDayAfterTick(t1Ticks, UnbiasedTime.Instance.Now());
            nextday = Mathf.Clamp(nextday, 0 , 7);
            PelviRio.CitrusEventManager.instance.Raise(new ShowCardRewardEvent(nextday));
        }
        else
        {
            PelviRio.CitrusEventManager.instance.Raise(new CardRewardPostCloseEvent());
        }

        BIUtility.Instance.WeeklyCardPurchase(UserStatusManager.currentWeeklyStatus.ToString(), 1);
        PelviRio.CitrusEventManager.instance.Raise(new ResourceUpdateEvent());
        GameSoundManager.Instance.PlaySFX(GameSoundManager.Instance.earnDiamondSoundName);
        PelviRio.Singleton<NetworkHost>.Instance.UploadAllUserData(false);
    }

    /// <summary>
    /// The non-renewing card sets t2 to now, grants 100 of item 1 and sets status2, the no-ads flag
    /// and the renew status together before showing the day-1 card view.
    /// </summary>
    public void ExecuteWeeklyCardPurchase()
    {
        DateTime t2 = UnbiasedTime.Instance.Now();
        long t2Ticks = t2.Ticks;
        UserStatusManager.Instance.SetWeeklyCardTick2(t2Ticks);//fix t2

        UserItemManager.Instance.AddItem(1, 100, AnalysisConstant.ETrigger.WeeklyCard.ToString());
        UserStatusManager.Instance.SetWeeklyCardStatus2(1);
        UserStatusManager.Instance.SetNoAdsPurchase(1);
        UserStatusManager.Instance.SetCardRenewStatus(1);
        PelviRio.CitrusEventManager.instance.Raise(new ShowCardRewardEvent(1));

        BIUtility.Instance.WeeklyCardPurchase(UserStatusManager.currentWeeklyStatus.ToString(), 2);
        PelviRio.CitrusEventManager.instance.Raise(new ResourceUpdateEvent());
        GameSoundManager.Instance.PlaySFX(GameSoundManager.Instance.earnDiamondSoundName);
        PelviRio.Singleton<NetworkHost>.Instance.UploadAllUserData(false);
    }

    /// <summary>
    /// Sets both no-ads flags and uploads, then waits until the confirmation message is gone before
    /// raising the finish event, so listeners act only after the popup closes.
    /// </summary>
    public IEnumerator crExecuteNoAds()
    {
        UserStatusManager.Instance.SetNoAdsNonConsume(1);
        UserStatusManager.Instance.SetNoAdsPurchase(1);
        GameSoundManager.Instance.PlaySFX(GameSoundManager.Instance.earnDiamondSoundName);
        PelviRio.Singleton<NetworkHost>.Instance.UploadAllUserData(false);
        PelviRio.CitrusEventManager.instance.Raise(new ShowMessageEvent("Remove Ads successful!", null));
        while (UnityScene.GetCurrentSceneWithCommonPopups().HaveMessage())
        {
            yield return null;
        }
        PelviRio.CitrusEventManager.instance.Raise(new FinishNoAdsPurchaseEvent());
    }

    /// <summary>
    /// The multiplier is 2 for any id other than the exact cheaper id, including the empty default.
    /// AddUnlimited gets 60 units for each step, e.g. 120 for the dearer item, while the view is
    /// given the bare multiplier.
    /// </summary>
    public void ExecuteUnlimitedOne(string ItemID = "")
    {
        int multipler = 2;
        if(ItemID == "600162.unlimitedone")
        {
            multipler = 1;
        }
        UserStatusManager.Instance.AddUnlimited(multipler * 60);
        GameSoundManager.Instance.PlaySFX(GameSoundManager.Instance.earnDiamondSoundName);
        PelviRio.Singleton<NetworkHost>.Instance.UploadAllUserData(false);
        PelviRio.CitrusEventManager.instance.Raise(new ShowUnlimitedViewEvent(multipler));
    }

    /// <summary>
    /// Rewards come from the row for this index: [0] is item 1, [1] is item 401, and [2] is
    /// unlimited in units that are divided by 60 for display.
    /// </summary>
    public IEnumerator crExecutePackPurchase(int index)
    {
        int[] rewards = UnityIAPController.PackReward[index];
        // Indices up to 5 move the next offered pack forward by one, and index 6 sets the starter
        // pack marker; other indices change neither.
        if(index <= 5)
        {
            UserStatusManager.Instance.SetNextPack(index + 1);            
        }
        if(index == 6)
        {
            UserStatusManager.Instance.SetStarterPackTime(1);
        }
        PelviRio.CitrusEventManager.instance.Raise(new UpdatePackCellEvent());
        UserItemManager.Instance.AddItem(1, rewards[0], AnalysisConstant.ETrigger.BuyItem.ToString());
        UserItemManager.Instance.AddItem(401, rewards[1], AnalysisConstant.ETrigger.BuyItem.ToString());
        if (rewards[2] > 0)
        {
            UserStatusManager.Instance.AddUnlimited(rewards[2]);            
        }
        PelviRio.CitrusEventManager.instance.Raise(new ResourceUpdateEvent());
        PelviRio.CitrusEventManager.instance.Raise(new UpdateBattleItemEvent(401));
        GameSoundManager.Instance.PlaySFX(GameSoundManager.Instance.earnDiamondSoundName);
        PelviRio.Singleton<NetworkHost>.Instance.UploadAllUserData(false);   
        // The display list has four slots, with the third always zero. The unlimited slot is
        // divided with integers, so 180 units show 3 and 90 units show 1.
        RewardList list = new RewardList(new int[]{ rewards[0], rewards[1], 0, rewards[2] / 60});
        PelviRio.CitrusEventManager.instance.Raise(new ShowRewardViewEvent(list));
        // The unlimited view is opened or closed only after the reward view is dismissed.
        while (UnityScene.GetCurrentSceneWithCommonPopups().HaveRewardView())
        {
            yield return null;
        }
        if(rewards[2] > 0)
        {
            PelviRio.CitrusEventManager.instance.Raise(new ShowUnlimitedViewEvent(rewards[2] / 60));
        }
        else
        {
            PelviRio.CitrusEventManager.instance.Raise(new CloseUnlimitedViewEvent());            
        }        
    }
    
    /// <summary>
    /// The shop pack row has six entries: item 1, item 401, unlimited units, then items 501, 502
    /// and 503.
    /// </summary>
    public IEnumerator crExecuteShopPackPurchase(int index)
    {
        int[] rewards = UnityIAPController.ShopPackReward[index];
        PelviRio.CitrusEventManager.instance.Raise(new UpdatePackCellEvent());
        UserItemManager.Instance.AddItem(1, rewards[0], AnalysisConstant.ETrigger.BuyItem.ToString());
        UserItemManager.Instance.AddItem(401, rewards[1], AnalysisConstant.ETrigger.BuyItem.ToString());
        if (rewards[2] > 0)
        {
            UserStatusManager.Instance.AddUnlimited(rewards[2]);
        }
        UserItemManager.Instance.AddItem(501, rewards[3], AnalysisConstant.ETrigger.BuyItem.ToString());
        UserItemManager.Instance.AddItem(502, rewards[4], AnalysisConstant.ETrigger.BuyItem.ToString());
        UserItemManager.Instance.AddItem(503, rewards[5], AnalysisConstant.ETrigger.BuyItem.ToString());
        PelviRio.CitrusEventManager.instance.Raise(new ResourceUpdateEvent());
        PelviRio.CitrusEventManager.instance.Raise(new UpdateBattleItemEvent(401));
        GameSoundManager.Instance.PlaySFX(GameSoundManager.Instance.earnDiamondSoundName);
        PelviRio.Singleton<NetworkHost>.Instance.UploadAllUserData(false);
        // The first array gives the display slot for each amount in the second array, matched by
        // position; for example, slot 1 receives rewards[1], the item 401 amount.
        RewardList list = new RewardList(new int[] { 0, 3, 4, 5, 6, 1 }, new int[] { rewards[0], rewards[2] / 60, rewards[3], rewards[4], rewards[5], rewards[1]});
        PelviRio.CitrusEventManager.instance.Raise(new ShowRewardViewEvent(list));
        while (UnityScene.GetCurrentSceneWithCommonPopups().HaveRewardView())
        {
            yield return null;
        }
        // The unlimited view is always closed here, even when the pack included unlimited time.
        PelviRio.CitrusEventManager.instance.Raise(new CloseUnlimitedViewEvent());
    }

    /// <summary>
    /// Hot packs use an eight-entry row and also grant items 402 and 403. They advance the next hot
    /// pack for indices up to 5 and set the hot pack tick to -1.
    /// </summary>
    public IEnumerator crExecuteHotPackPurchase(int index)
    {
        int[] rewards = UnityIAPController.HotPackReward[index];
        if(index <= 5)
        {
            UserStatusManager.Instance.SetNextHotPack(index + 1);
        }
        UserStatusManager.Instance.SetHotPackTick(-1);
        PelviRio.CitrusEventManager.instance.Raise(new UpdatePackCellEvent());
        UserItemManager.Instance.AddItem(1, rewards[0], AnalysisConstant.ETrigger.BuyItem.ToString());
        UserItemManager.Instance.AddItem(401, rewards[1], AnalysisConstant.ETrigger.BuyItem.ToString());
        if (rewards[2] > 0)
        {
            UserStatusManager.Instance.AddUnlimited(rewards[2]);
        }
        UserItemManager.Instance.AddItem(501, rewards[3], AnalysisConstant.ETrigger.BuyItem.ToString());
        UserItemManager.Instance.AddItem(502, rewards[4], AnalysisConstant.ETrigger.BuyItem.ToString());
        UserItemManager.Instance.AddItem(503, rewards[5], AnalysisConstant.ETrigger.BuyItem.ToString());
        UserItemManager.Instance.AddItem(402, rewards[6], AnalysisConstant.ETrigger.BuyItem.ToString());
        UserItemManager.Instance.AddItem(403, rewards[7], AnalysisConstant.ETrigger.BuyItem.ToString());
        PelviRio.CitrusEventManager.instance.Raise(new ResourceUpdateEvent());
        PelviRio.CitrusEventManager.instance.Raise(new UpdateBattleItemEvent(401));
        PelviRio.CitrusEventManager.instance.Raise(new UpdateBattleItemEvent(402));
        PelviRio.CitrusEventManager.instance.Raise(new UpdateBattleItemEvent(403));
        GameSoundManager.Instance.PlaySFX(GameSoundManager.Instance.earnDiamondSoundName);
        PelviRio.Singleton<NetworkHost>.Instance.UploadAllUserData(false);        
        // As in shop packs, each slot index is paired by position with an amount; slots 7 and 8
        // carry items 402 and 403.
        RewardList list = new RewardList(new int[] { 0, 3, 4, 5, 6, 1, 7, 8 }, new int[] { rewards[0], rewards[2] / 60, rewards[3], rewards[4], rewards[5], rewards[1], rewards[6], rewards[7]});
        PelviRio.CitrusEventManager.instance.Raise(new ShowRewardViewEvent(list));
        while (UnityScene.GetCurrentSceneWithCommonPopups().HaveRewardView())
        {
            yield return null;
        }
        PelviRio.CitrusEventManager.instance.Raise(new CloseUnlimitedViewEvent());
    }
    
    /// <summary>
    /// Counts is read positionally as diamonds, then unlimited, then hammers, and any missing entry
    /// counts as zero. For example, {100, 2} grants 100 of item 1, no item 401, and
    /// AddUnlimited(120).
    /// </summary>
    public IEnumerator crExecutePackSale(GameDataPackSale sale)
    {
        UserStatusManager.Instance.SetNoAdsPurchase(1);
        long tick = UserStatusManager.Instance.GetLastPackSaleTick();
        // Stores the negation of the last sale tick, so 500 becomes -500 and -500 becomes 500.
        UserStatusManager.Instance.SetLastPackSaleTick(-tick);
        PelviRio.CitrusEventManager.instance.Raise(new UpdatePackCellEvent());
        int diamond = sale.Counts[0];
        int hammer = sale.Counts.Count <= 2 ? 0 : sale.Counts[2];
        int unlimited = sale.Counts.Count <= 1 ? 0 : sale.Counts[1];
        UserItemManager.Instance.AddItem(1, diamond, AnalysisConstant.ETrigger.BuyItem.ToString());
        UserItemManager.Instance.AddItem(401, hammer, AnalysisConstant.ETrigger.BuyItem.ToString());
        if (unlimited > 0)
        {
            UserStatusManager.Instance.AddUnlimited(unlimited * 60);
        }
        PelviRio.CitrusEventManager.instance.Raise(new ResourceUpdateEvent());
        PelviRio.CitrusEventManager.instance.Raise(new UpdateBattleItemEvent(401));
        GameSoundManager.Instance.PlaySFX(GameSoundManager.Instance.earnDiamondSoundName);
        PelviRio.Singleton<NetworkHost>.Instance.UploadAllUserData(false);
        RewardList list = new RewardList(new int[] { diamond, hammer, 0, unlimited});        
        PelviRio.CitrusEventManager.instance.Raise(new ShowRewardViewEvent(list));
        while (UnityScene.GetCurrentSceneWithCommonPopups().HaveRewardView())
        {
            yield return null;
        }
        if(unlimited > 0)
        {
            PelviRio.CitrusEventManager.instance.Raise(new ShowUnlimitedViewEvent(unlimited));
        }
        else
        {
            PelviRio.CitrusEventManager.instance.Raise(new CloseUnlimitedViewEvent());            
        }        
    }

    /// <summary>
    /// Verifies a store purchase with the payment server and then grants or rejects it. The
    /// signature and originalJson extras are required, since the Dictionary indexer throws
    /// KeyNotFoundException when a key is absent. The receipt is marked as being verified before
    /// the wait, and every exit path sets its final state and clears NetworkHost.currentReceiptID.
    /// </summary>
    public IEnumerator crVerify(string receiptId, Dictionary<string, string> extra, string itemId)
    {
        string key = extra["signature"];
        String receipt = extra["originalJson"];
        Dictionary<string,object> dic = new Dictionary<string,object>();
        dic.Add("ProjectName", "FenberioLite");
        dic.Add("Platform", "googlePlay");
        dic.Add("receiptData", receipt);
        dic.Add("sign", key);        

        String jsonStr = Json.Serialize(dic);
        GameDebug.Log(jsonStr);
        // Giving WWW a body makes this a POST of the JSON payload.
        WWW www = new WWW("https://pay.example:8443/liteapi/check/google", System.Text.Encoding.UTF8.GetBytes(jsonStr));
        
        // The state is keyed by NetworkHost.currentReceiptID, which the outcome branches below
        // also read, so it has to stay set until each branch ends.
        UserSocialManager.Instance.SocialSave.SetIAPState(PelviRio.Singleton<NetworkHost>.Instance.currentReceiptID, IAPData.IAPState.BeginVerify);

        string transactionId = string.Empty;
        string fullReceipt = string.Empty;
        if(extra.ContainsKey("transactionId"))
        {
            transactionId = extra["transactionId"];
        }
        if(extra.ContainsKey("fullReceipt"))
        {
            fullReceipt = extra["fullReceipt"];
        }

        // This mirrors the item dispatch in GrantGift but only reports the start of verification;
        // the theme prefix reports nothing.
        if (itemId.StartsWith("600162.theme"))
        {
        }
        else if (itemId == "600162.renewweeklycard")
        {
            BIUtility.Instance.IAPStartVerify(transactionId, itemId, fullReceipt, 1000, 3.99f);
        }
        else if (itemId == "600162.weeklycard")
        {
            BIUtility.Instance.IAPStartVerify(transactionId, itemId, fullReceipt, 700, 2.99f);
        }
        else if (itemId.StartsWith("600162.packsale"))
        {
            GameDataPackSale sale = GameUtility.GetPackageSale(itemId);
            if (sale == null)
            {
                GameDebug.Log ("Unable to find the package");
            }
            else
            {
                BIUtility.Instance.IAPStartVerify(transactionId, itemId, fullReceipt, sale.Counts[0], sale.Price / 100.0f, sale.Counts.Count <= 2 ? 0 : sale.Counts[2]); 
            }
        }
        else if (UnityIAPController.PackProductId.Contains(itemId))
        {
            int index = GameUtility.GetPackageIndex(itemId);
            BIUtility.Instance.IAPStartVerify(transactionId, itemId, fullReceipt, UnityIAPController.PackReward[index][0], UnityIAPController.PackPrice[index], UnityIAPController.PackReward[index][1]);
        }
        else if (UnityIAPController.ShopPackItems.Contains(itemId))
        {
            int index = GameUtility.GetShopPackageIndex(itemId);
            BIUtility.Instance.IAPStartVerify(transactionId, itemId, fullReceipt, UnityIAPController.ShopPackReward[index][0], UnityIAPController.ShopPackPrice[index], UnityIAPController.ShopPackReward[index][1]);
        }
        else if (UnityIAPController.HotPackItems.Contains(itemId))
        {
            int index = GameUtility.GetHotPackageIndex(itemId);
            BIUtility.Instance.IAPStartVerify(transactionId, itemId, fullReceipt, UnityIAPController.HotPackReward[index][0], UnityIAPController.HotPackPrice[index], UnityIAPController.HotPackReward[index][1]);
        }
        else if (itemId == "600162.unlimitedone2")
        {
            BIUtility.Instance.IAPStartVerify(transactionId, itemId, fullReceipt, 0, 1.99f);
        }
        else if (itemId == "600162.unlimitedone")
        {
            BIUtility.Instance.IAPStartVerify(transactionId, itemId, fullReceipt, 0, 0.99f);
        }
        else if (itemId == "600162.com.candy.cube.blast.removeads.199")
        {
            BIUtility.Instance.IAPStartVerify(transactionId, itemId, fullReceipt, 0, 2.99f);
        }
        else if (itemId == "600162.noads")
        {
            BIUtility.Instance.IAPStartVerify(transactionId, itemId, fullReceipt, 0, 1.99f);
        }
        else
        {
            int multiple = 1;
            if (itemId.EndsWith("_2x"))
            {
                multiple = 2;
            }
            GameDataDiamond model = GameDiamondManager.Instance.GetDiamondDataByItemId(itemId.Replace("_2x", string.Empty));
            BIUtility.Instance.IAPStartVerify(transactionId, itemId, fullReceipt, model.diamondInformation.Diamond * multiple, model.diamondInformation.Price);            
        }

        // Polls each frame until the request finishes or reports an error. Time.deltaTime is
        // summed, so the timeout is about five seconds of frame time, and the request is not
        // cancelled when it runs out.
        float timer = 0;
        float timeOut = 5;
        bool failed = false;
        while (!www.isDone && string.IsNullOrEmpty(www.error))
        {
            if (timer > timeOut)
            {
                failed = true;
                break;
            }
            timer += Time.deltaTime;
            yield return null;
        }
        // Runs on every path once the wait ends, before the outcome is handled.
        AdsUtility.Instance.SwitchIAPStatus(false);
        // On a timeout the purchase still goes through ReceiveIAP_Pack with bVerify false, then
        // the receipt is set to End before the id is cleared.
        if (failed)
        {
            GameDebug.Log ("There is a time out in this purchase");
            PelviRio.CitrusEventManager.instance.Raise(new BlockUserInput(false, true));
            if (extra != null)
            {
                ReceiveIAP_Pack(PelviRio.Singleton<NetworkHost>.Instance.currentReceiptID, extra);
            }
            UserSocialManager.Instance.SocialSave.SetIAPState(PelviRio.Singleton<NetworkHost>.Instance.currentReceiptID, IAPData.IAPState.End);
            PelviRio.Singleton<NetworkHost>.Instance.currentReceiptID = string.Empty;
            yield break;            
        }

        // A network error takes the same unverified grant path as a timeout.
        if (!string.IsNullOrEmpty(www.error))
        {
            GameDebug.Log (www.error);
            PelviRio.CitrusEventManager.instance.Raise(new BlockUserInput(false, true));
            if (extra != null)
            {
                ReceiveIAP_Pack(PelviRio.Singleton<NetworkHost>.Instance.currentReceiptID, extra);
            }
            UserSocialManager.Instance.SocialSave.SetIAPState(PelviRio.Singleton<NetworkHost>.Instance.currentReceiptID, IAPData.IAPState.End);
            PelviRio.Singleton<NetworkHost>.Instance.currentReceiptID = string.Empty;
        }
        else
        {          
            GameDebug.Log (www.text);
            JSONObject json = new JSONObject(www.text);
            // An errorCode of 0 means the server accepted the receipt. The grant is then passed as
            // verified, with the optional IsSandbox flag.
            if (json.GetField("errorCode").n == 0)
            {   
                GameDebug.Log ("Verify success");
                bool bSandBox = false;
                if(json.HasField("IsSandbox"))
                {
                    if(json.GetField("IsSandbox").b == true)
                    {
                        bSandBox = true;
                    }
                }
                PelviRio.CitrusEventManager.instance.Raise(new BlockUserInput(false, true));
                if (extra != null)
                {
                    // The grant runs before the state moves to Verified, and the receipt id is
                    // cleared only after both, because both calls depend on it.
                    ReceiveIAP_Pack(PelviRio.Singleton<NetworkHost>.Instance.currentReceiptID, extra, true, bSandBox);
                }
                UserSocialManager.Instance.SocialSave.SetIAPState(PelviRio.Singleton<NetworkHost>.Instance.currentReceiptID, IAPData.IAPState.Verified);
                PelviRio.Singleton<NetworkHost>.Instance.currentReceiptID = string.Empty;
            }
            else
            {         
                // Any non-zero errorCode grants nothing: the receipt is marked Failed and the
                // failure is reported with the transaction id.
                GameDebug.Log ("Verify fail");
                PelviRio.CitrusEventManager.instance.Raise(new BlockUserInput(false, true));
                UserSocialManager.Instance.SocialSave.SetIAPState(PelviRio.Singleton<NetworkHost>.Instance.currentReceiptID, IAPData.IAPState.Failed);
                PelviRio.Singleton<NetworkHost>.Instance.iapController.ProcessFailure(itemId, "Internet Error", transactionId);
                PelviRio.Singleton<NetworkHost>.Instance.currentReceiptID = string.Empty;
            }            
        }
    }
}
