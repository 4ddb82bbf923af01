/*
 * Turns the game's business intelligence events into log lines. Each public method passes a fixed
 * event name and its arguments, as alternating keys and values, to Track. Track formats them into
 * one line and writes it with Debug.Log, so nothing leaves the device and calls may come in any
 * order. The single instance is created on first use of Instance and carries no fields of its own.
 * UpdateProfile and LevelLifeTime read current values from UserStatusManager, UserDataManager and
 * UserItemManager at call time instead of taking them as arguments.
 */
using System;
using System.Text;
using UnityEngine;

/// <summary>
/// Business intelligence events of the game: purchases, shop visits, level starts and ends, item
/// use and rewards. Each event is sent through Track, which writes its name and values to the log.
/// </summary>
public class BIUtility
{
    /// <summary>
    /// Stays null until Instance is first read; the class has no other state, so the instance is
    /// only a handle for the event methods.
    /// </summary>
    private static BIUtility sSelf = null;

    public static BIUtility Instance
    {
        get
        {
            // Created lazily on the first read; every later read returns the same object.
            if (sSelf == null)
            {
                sSelf = new BIUtility();
            }
            return sSelf;
        }
    }

    #region Loading and profile

    public void StartLoading()
    {
        Track("start_loading");
    }

    public void EndLoading()
    {
        Track("end_loading");
    }

    /// <summary>
    /// The player's progress and resources.
    /// </summary>
    public void UpdateProfile()
    {
        // All four values are read at the moment of the call, so the line shows current totals
        // rather than changes: "coins" is the item count of JellyData.Diamond and "lives" the
        // count of the staminaId item.
        Track("update_profile", "cleared_level", UserStatusManager.Instance.GetClearedLevel(),
            "stars", UserDataManager.Instance.LevelDataSave.GetLevelStarTotal(),
            "coins", UserItemManager.Instance.GetCount(JellyData.Diamond), "lives", UserItemManager.Instance.GetCount(UserItemManager.staminaId));
    }

    public void NotifBonus()
    {
        Track("notif_bonus");
    }

    #endregion

    #region Levels

    /// <summary>
    /// type tells how the level was started (0 from the map, 2 as a retry after failing).
    /// </summary>
    public void StartGame(int type)
    {
        // The number is logged as given; for example, StartGame(2) writes "BI event:start_game
        // type=2".
        Track("start_game", "type", type);
    }

    public void CompleteGame(int score, int stars, int plusFiveCount, int hammerUseCount, int rounds, float totalIAP, float totalCoinCost, bool bOldScore)
    {
        // bOldScore, like every bool argument in this class, is written as the text True or False.
        Track("complete_game", "score", score, "stars", stars, "plus_five", plusFiveCount, "hammer_use", hammerUseCount,
            "rounds", rounds, "total_iap", totalIAP, "total_coin_cost", totalCoinCost, "old_score", bOldScore);
    }

    public void FailGame(int type, int score, int stars, int plusFiveCount, int hammerUseCount, int rounds, float totalIAP, float totalCoinCost)
    {
        Track("fail_game", "type", type, "score", score, "stars", stars, "plus_five", plusFiveCount, "hammer_use", hammerUseCount,
            "rounds", rounds, "total_iap", totalIAP, "total_coin_cost", totalCoinCost);
    }

    /// <summary>
    /// The lives left as the level played last ends.
    /// </summary>
    public void LevelLifeTime()
    {
        Track("level_life_time", "level", UserStatusManager.Instance.GetLastVisitedLevel(), "lives", UserItemManager.Instance.GetCount(UserItemManager.staminaId));
    }

    public void PlusStep(int cost)
    {
        Track("plus_step", "cost", cost);
    }

    public void StartBattleItem(int itemId)
    {
        Track("start_battle_item", "item_id", itemId);
    }

    public void CancelBattleItem(int itemId)
    {
        Track("cancel_battle_item", "item_id", itemId);
    }

    public void UseBattleItem(int itemId)
    {
        Track("use_battle_item", "item_id", itemId);
    }

    #endregion

    #region Running out

    public void OutOfHammer()
    {
        Track("out_of_hammer");
    }

    public void OutOfCoins()
    {
        Track("out_of_coins");
    }

    public void OutOfLife()
    {
        Track("out_of_life");
    }

    public void FillStamina(int price, string location)
    {
        Track("fill_stamina", "price", price, "location", location);
    }

    #endregion

    #region Purchases

    public void StartPurchaseIAP(string productId, float price, int coinValue, int hammer = 0)
    {
        // hammer defaults to 0, so callers that leave it out still log "hammer=0" and keep the
        // same set of keys.
        Track("start_purchase_iap", "product_id", productId, "price", price, "coin", coinValue, "hammer", hammer);
    }

    public void IAPChannelSuccess(string transactionId, string productId, string receipt, int coinValue, float price)
    {
        // The receipt string is written in full into the log line, next to the transaction and
        // product ids.
        Track("iap_channel_success", "transaction_id", transactionId, "product_id", productId, "receipt", receipt,
            "coin", coinValue, "price", price);
    }

    public void IAPStartVerify(string transactionId, string productId, string receipt, int coinValue, float price, int hammer = 0)
    {
        Track("iap_start_verify", "transaction_id", transactionId, "product_id", productId, "receipt", receipt,
            "coin", coinValue, "price", price, "hammer", hammer);
    }

    public void PurchaseIAP(string transactionId, string productId, string receipt, int coinValue, float price, bool bVerify, bool bSandBox = false, int hammer = 0)
    {
        // bVerify and bSandBox appear in the line as True or False; bSandBox and hammer default to
        // false and 0 when a caller leaves them out.
        Track("purchase_iap", "transaction_id", transactionId, "product_id", productId, "receipt", receipt,
            "coin", coinValue, "price", price, "verify", bVerify, "sandbox", bSandBox, "hammer", hammer);
    }

    public void FailIAP(string productId, string reason, string orderId)
    {
        Track("fail_iap", "product_id", productId, "reason", reason, "order_id", orderId);
    }

    public void IAPFailNotice(string button)
    {
        Track("iap_fail_notice", "button", button);
    }

    public void WeeklyCardPurchase(string source, int cardType)
    {
        Track("weekly_card_purchase", "source", source, "card_type", cardType);
    }

    public void LinkIAP()
    {
        Track("link_iap");
    }

    public void LinkPackage(string button)
    {
        Track("link_package", "button", button);
    }

    public void ShopStayEvent(bool bPressPurchase, bool bFinishPurchase, int seconds)
    {
        Track("shop_stay", "press_purchase", bPressPurchase, "finish_purchase", bFinishPurchase, "seconds", seconds);
    }

    public void PurchaseSunflowerTicket()
    {
        Track("purchase_sunflower_ticket");
    }

    public void PurchaseChickTicket()
    {
        Track("purchase_chick_ticket");
    }

    #endregion

    #region Rewards and activities

    public void HaveLottoryPaid(int lottoryId, bool bTutorial)
    {
        Track("lottory_paid", "lottory_id", lottoryId, "tutorial", bTutorial);
    }

    public void WatchLottoryAds(int lottoryId, string place)
    {
        Track("lottory_ads", "lottory_id", lottoryId, "place", place);
    }

    public void GetSpinRewards(int reward, int number, string source)
    {
        Track("spin_rewards", "reward", reward, "number", number, "source", source);
    }

    public void GetFacebookRewards(int reward)
    {
        Track("facebook_rewards", "reward", reward);
    }

    public void GetBackRewards(string text, int hammer, int coin, int life, int unlimited)
    {
        Track("back_rewards", "text", text, "hammer", hammer, "coin", coin, "life", life, "unlimited", unlimited);
    }

    public void GetLinkRewards(int hammer, int coin, int life, int unlimited)
    {
        Track("link_rewards", "hammer", hammer, "coin", coin, "life", life, "unlimited", unlimited);
    }

    public void Rate(string button)
    {
        Track("rate", "button", button);
    }

    public void PressActivity(string activity)
    {
        Track("press_activity", "activity", activity);
    }

    #endregion

    /// <summary>
    /// Logs the event name followed by its key and value pairs.
    /// </summary>
    private void Track(string eventName, params object[] keyValues)
    {
        // There is no space between the prefix and the name: Track("out_of_coins") writes "BI
        // event:out_of_coins".
        StringBuilder text = new StringBuilder("BI event:").Append(eventName);
        // Keys sit at even indexes and each value at the index after its key. The test i + 1 <
        // Length stops before a key that has no value, so with five arguments the fifth is
        // dropped, and with none the loop does not run.
        for (int i = 0; i + 1 < keyValues.Length; i += 2)
        {
            // Each pair is appended as " key=value" through the argument's ToString. A float price
            // such as 1.99 is therefore written in the current culture's number format, and a null
            // value leaves nothing after the '='.
            text.Append(' ').Append(keyValues[i]).Append('=').Append(keyValues[i + 1]);
        }
        // Debug.Log is the only output; no event is queued or kept after this call.
        Debug.Log(text.ToString());
    }
}
