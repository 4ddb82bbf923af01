using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using PelviRio;

/// <summary>
/// Analytics reports for the Polymer (UPSDK) trace. Each report carries the same keys as the
/// matching AppsFlyer report and goes through TrackEvent, which writes it to the log.
/// </summary>
public static class UPTraceAnalysisManager
{
    /// <summary>
    /// 点击icon进入app
    /// </summary>
    public static void TrackClickIconEnterApp()
    {
        TrackEvent(AnalysisConstant.AnalysisKeyField.KEY_EnterApp);
    }

    /// <summary>
    /// 游戏前台时长
    /// </summary>
    public static void TrackGameDuration(float gameDuration)
    {
        TrackEvent(AnalysisConstant.AnalysisKeyField.KEY_GameTime, new Dictionary<string, string>()
        {
            { AnalysisConstant.AnalysisKeyField.KEY_GameTime, gameDuration.ToString() }
        });
    }

    /// <summary>
    /// 任意触发进入商店|购物界面
    /// </summary>
    public static void TrackEnterShop()
    {
        TrackEvent(AnalysisConstant.AnalysisKeyField.KEY_EnterShop, ShopReport());
    }

    /// <summary>
    /// 意外的进入商城界面, with the seconds spent in the shop.
    /// </summary>
    public static void TrackExceptionEnterShop(float quitTime)
    {
        Dictionary<string, string> dic = ShopReport();
        dic.Add("T", Mathf.FloorToInt(quitTime).ToString());
        TrackEvent(AnalysisConstant.AnalysisKeyField.KEY_ExceptionEnterShop, dic);
    }

    /// <summary>
    /// 支付成功
    /// </summary>
    public static void TrackPaySuccess(string productID, string orderID, int coinNumber)
    {
        Dictionary<string, string> dic = ShopReport();
        dic.Add("U", AnalysisConstant.PlayerID);
        dic.Add("I", productID);
        dic.Add("T", orderID);
        dic.Add("A", coinNumber.ToString());
        TrackEvent(AnalysisConstant.AnalysisKeyField.KEY_PaySuccess, dic);
    }

    /// <summary>
    /// The Google Play receipt and its signature, for the purchase to be checked.
    /// </summary>
    public static void TrackPaymentForAndroid(string receiptJson, string signature)
    {
        TrackEvent(AnalysisConstant.AnalysisKeyField.KEY_Payment, new Dictionary<string, string>()
        {
            { "json", receiptJson ?? string.Empty },
            { "signature", signature ?? string.Empty }
        });
    }

    /// <summary>
    /// 成功登录时 上报用户状态信息
    /// </summary>
    public static void TrackLoginSuccessUserInfo()
    {
        Dictionary<string, string> dic = new Dictionary<string, string>()
        {
            { "U", AnalysisConstant.PlayerID },
            { "A", AnalysisConstant.Diamond.ToString() },
            { "C", AnalysisConstant.Level.ToString() },
            { "D", AnalysisConstant.Level.ToString() },
        };
        dic.SetKeysDefaultValue(new string[] { "L", "V", "E", "B" }, AnalysisConstant.DefaultValue, true);
        TrackEvent(AnalysisConstant.AnalysisKeyField.KEY_LoginSuccess, dic);
    }

    /// <summary>
    /// 记录点击主界面可交互图标; the icon is sent by number.
    /// </summary>
    public static void TrackClickInteractionIcon(AnalysisConstant.EInteractionIcon interactionIcon)
    {
        TrackEvent(AnalysisConstant.AnalysisKeyField.KEY_ClickInteractionItem, new Dictionary<string, string>()
        {
            { "ItemID", ((int)interactionIcon).ToString() }
        });
    }

    /// <summary>
    /// 虚拟币变动: C is the change as passed in, A the balance after it, O whether it was spent.
    /// </summary>
    public static void TrackCurrencyChange(string triggerEvent, AnalysisConstant.ECoinType coinType, int moneyDelta, int money, bool isReduce = false)
    {
        Dictionary<string, string> dic = ChangeReport(triggerEvent);
        dic.Add("I", coinType.ToString());
        dic.Add("C", moneyDelta.ToString());
        dic.Add("A", money.ToString());
        AnalysisConstant.SetDictData(dic, "O", isReduce);
        TrackEvent(AnalysisConstant.AnalysisKeyField.KEY_CoinChange, dic);
    }

    /// <summary>
    /// 虚拟物品变动. As in the AppsFlyer report, a zero count before the login has set up the
    /// items is not reported.
    /// </summary>
    public static void TrackItemChange(string triggerEvent, int itemID, int itemDelta, int itemCount, bool isReduce = false)
    {
        if (false == AnalysisConstant.IsLoginInit && itemCount == 0)
        {
            return;
        }
        Dictionary<string, string> dic = ChangeReport(triggerEvent);
        dic.Add("I", itemID.ToString());
        dic.Add("C", itemDelta.ToString());
        dic.Add("A", itemCount.ToString());
        AnalysisConstant.SetDictData(dic, "O", isReduce);
        TrackEvent(AnalysisConstant.AnalysisKeyField.KEY_ItemChange, dic);
    }

    /// <summary>
    /// 体力产生变动: A is the stamina count at the time of the report.
    /// </summary>
    public static void TrackEventGetLife(string triggerEvent, int lifeDelta, bool isReduce = false)
    {
        Dictionary<string, string> dic = ChangeReport(triggerEvent);
        dic.Add("C", lifeDelta.ToString());
        dic.Add("A", AnalysisConstant.LifeCount.ToString());
        AnalysisConstant.SetDictData(dic, "O", isReduce);
        TrackEvent(AnalysisConstant.AnalysisKeyField.KEY_LifeChange, dic);
    }

    /// <summary>
    /// Keys of every shop report: G is the level (one less outside a level), S where the shop was
    /// opened from, F whether a level is being played.
    /// </summary>
    private static Dictionary<string, string> ShopReport()
    {
        Dictionary<string, string> dic = new Dictionary<string, string>()
        {
            { "G", AnalysisConstant.IsInLevel == false ? (AnalysisConstant.Level - 1).ToString() : AnalysisConstant.Level.ToString() },
            { "S", AnalysisConstant.DiamondSource },
        };
        dic.SetKeysDefaultValue(new string[] { "M" }, AnalysisConstant.DefaultValue, true);
        AnalysisConstant.SetDictData(dic, "F", Singleton<UPTraceAnalysisObject>.Instance.IsInLevel);
        return dic;
    }

    /// <summary>
    /// Keys of every change report; a null trigger is sent as an empty string.
    /// </summary>
    private static Dictionary<string, string> ChangeReport(string triggerEvent)
    {
        Dictionary<string, string> dic = new Dictionary<string, string>()
        {
            { "U", AnalysisConstant.PlayerID },
            { "G", AnalysisConstant.Level.ToString() },
            { "E", triggerEvent ?? string.Empty },
        };
        dic.SetKeysDefaultValue(new string[] { "M" }, AnalysisConstant.DefaultValue, true);
        return dic;
    }

    private static void TrackEvent(string key, Dictionary<string, string> dic = null)
    {
        string values = dic == null ? string.Empty : string.Join(", ", dic.Select(kv => kv.Key + "=" + kv.Value));
        Debug.Log(string.Format("UPTrace key:{0} {{{1}}}", key, values));
    }
}
