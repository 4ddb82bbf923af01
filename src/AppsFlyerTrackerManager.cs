/*
 * Turns game happenings into named AppsFlyer rich events: purchases, shop visits, level starts and
 * ends, changes to currency, items and stamina, ad entrances, logins and level milestones. Each
 * public method builds a string-to-string dictionary from its arguments and from shared
 * AnalysisConstant state such as PlayerID, Level and DiamondSource. It then calls InitAppsFlyerSDK
 * on the AppsFlyerObject singleton and passes the event to TrackEvent, the only place that calls
 * AppsFlyer.trackRichEvent. Most methods also write the fields they sent to GameDebug.Log.
 * IncreaseLevel is the one path with stored state: it checks a level against the milestone table
 * and a "UserLevel" PlayerPrefs entry to decide which milestone event to send.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;
using PelviRio;

/// <summary>
/// The class holds no instance state. Across calls it keeps only the milestone table and the
/// "UserLevel" PlayerPrefs entry, and it reads whatever AnalysisConstant holds at the moment of
/// each call.
/// </summary>
public static class AppsFlyerTrackerManager
{
    /// <summary>
    /// Milestone table for IncreaseLevel: each key is a level threshold and each value is the
    /// method that sends that milestone's event. The keys must be distinct, because a duplicate key
    /// in this initializer throws when the class is first used.
    /// </summary>
    private static readonly Dictionary<int, System.Action> _checkLevelActionList = new Dictionary<int, System.Action>()
    {
        {239, TrackAFKitchen3_6},
        {212, TrackAFKitchen3_5},
        {184, TrackAFKitchen3_4},
        {152, TrackAFKitchen3_3},
        {125, TrackAFKitchen3_2},
        {104, TrackAFKitchen3_1},
        {80, TrackAFLivingRoom2_4},
        {55, TrackAFLivingRoom2_3},
        {35, TrackAFLivingRoom2_2},
        {25, TrackAFTutorial},//完成新手教程（第25关首次通过）
        {19, TrackAFLivingRoom2_1},
        {10, TrackAFDailySign},
        {8, TrackAFPorch1_1},
        {1, TrackAFLevel01},
    };

    public static void TrackAFPayment(string productID, float payAmount)
    {
        // Every method that sends an event calls InitAppsFlyerSDK before TrackEvent, so whichever
        // event comes first is preceded by this call.
        Singleton<AppsFlyerObject>.Instance.InitAppsFlyerSDK();
        // The af_ keys and the single USD currency are what the purchase event is sent with. The
        // amount is turned into text with a point for its decimals, whatever the device's locale.
        var dic = new Dictionary<string, string>()
        {

            { "af_content_id", productID },
            { "af_content_type", "category_a" },
            { "af_revenue", payAmount.ToString(CultureInfo.InvariantCulture) },
            { "af_currency", "USD" }
        };
        // The purchase is sent under the fixed name "af_purchase", while most other events take
        // their names from AnalysisConstant.AnalysisKeyField.
        TrackEvent("af_purchase", dic);
        // The log reads the four entries back by key. Renaming a key above means changing it here
        // too, or the indexer throws KeyNotFoundException.
        GameDebug.Log(string.Format("打点AF:应用内支付上报,AFInAppEvents.CONTENT_ID:{0}'AFInAppEvents.CONTENT_TYPE:{1}'AFInAppEvents.REVENUE:{2}'AFInAppEvents.CURRENCY:{3}",
       dic["af_content_id"], dic["af_content_type"], dic["af_revenue"], dic["af_currency"]));
    }

    /// <summary>
    /// 点击icon进入app
    /// </summary>
    public static void TrackAFClickIconEnterApp()
    {
        Singleton<AppsFlyerObject>.Instance.InitAppsFlyerSDK();
        // No parameter dictionary is passed here; TrackEvent replaces the null with an empty one.
        TrackEvent(AnalysisConstant.AnalysisKeyField.KEY_EnterApp);
        GameDebug.Log("打点AF:点击icon进入app");
    }

    /// <summary>
    /// 游戏前台时长
    /// </summary>
    public static void TrackAFGameDuration(float gameDuration)
    {
        Singleton<AppsFlyerObject>.Instance.InitAppsFlyerSDK();
        // The duration is formatted with the invariant culture, so 12.5 is sent as "12.5" even
        // where the locale writes "12,5". The same key names both the event and its one parameter.
        Dictionary<string, string> dicFrontGamaAge = new Dictionary<string, string>(){
            {AnalysisConstant.AnalysisKeyField.KEY_GameTime,gameDuration.ToString(CultureInfo.InvariantCulture)}
        };
        TrackEvent(AnalysisConstant.AnalysisKeyField.KEY_GameTime, dicFrontGamaAge);
        GameDebug.Log(string.Format("打点AF:游戏前台时长:{0}", gameDuration));
    }

    /// <summary>
    ///1	任意触发进入商店|购物界面(关卡内，关卡外，游戏任意触发)的操作累计触发，取当前角色触发的次数和值
    /// </summary>
    public static void TrackAFEnterShop()
    {
        Singleton<AppsFlyerObject>.Instance.InitAppsFlyerSDK();
        // G is Level while in a level and Level - 1 otherwise, so with Level 12 outside a level G
        // is "11". S is DiamondSource as it stands.
        Dictionary<string, string> dicEnterShop = new Dictionary<string, string>(){
            {"G",AnalysisConstant.IsInLevel == false?(AnalysisConstant.Level - 1).ToString():AnalysisConstant.Level.ToString()},
            {"S",AnalysisConstant.DiamondSource},
        };
        // M is added here by the SetKeysDefaultValue extension with AnalysisConstant.DefaultValue.
        // The log below reads dic["M"], so it depends on M being present after this call.
        dicEnterShop.SetKeysDefaultValue(new string[] { "M" }, AnalysisConstant.DefaultValue, true);
        // F comes from the in-level flag of the UPTraceAnalysisObject singleton, which is a
        // different source from the AnalysisConstant.IsInLevel used for G.
        AnalysisConstant.SetDictData(dicEnterShop, "F", Singleton<UPTraceAnalysisObject>.Instance.IsInLevel);
        TrackEvent(AnalysisConstant.AnalysisKeyField.KEY_EnterShop, dicEnterShop);
        GameDebug.Log(string.Format("打点AF:任意触发进入商城|购物界面的操作 M:{0}'F:{1}'G:{2}'S:{3}",
       dicEnterShop["M"], dicEnterShop["F"], dicEnterShop["G"], dicEnterShop["S"]));
    }

    /// <summary>
    /// 2	意外的进入商城界面（意外退出时，点击进入商城消耗的次数和时长）
    /// </summary>
    /// <param name="quitTime">意外退出时，点击进入商城消耗的时间</param>
    public static void TrackAFExceptionEnterShop(float quitTime)
    {
        Singleton<AppsFlyerObject>.Instance.InitAppsFlyerSDK();
        // G and S are built as in TrackAFEnterShop. T adds quitTime floored to a whole number, so
        // 7.9 becomes "7" and -0.5 becomes "-1".
        Dictionary<string, string> dicQuitShop = new Dictionary<string, string>(){
            {"G",AnalysisConstant.IsInLevel == false?(AnalysisConstant.Level - 1).ToString():AnalysisConstant.Level.ToString()},
            {"S",AnalysisConstant.DiamondSource},
            { "T",Mathf.FloorToInt(quitTime).ToString()}
        };
        dicQuitShop.SetKeysDefaultValue(new string[] { "M" }, AnalysisConstant.DefaultValue, true);
        AnalysisConstant.SetDictData(dicQuitShop, "F", Singleton<UPTraceAnalysisObject>.Instance.IsInLevel);
        // This event goes under KEY_ExceptionEnterShop, a separate key from the one
        // TrackAFEnterShop uses.
        TrackEvent(AnalysisConstant.AnalysisKeyField.KEY_ExceptionEnterShop, dicQuitShop);
        GameDebug.Log(string.Format("打点AF:意外触发进入商城|购物界面的操作 M:{0}'F:{1}'G:{2}'S:{3}'T:{4}",
       dicQuitShop["M"], dicQuitShop["F"], dicQuitShop["G"], dicQuitShop["S"], dicQuitShop["T"]));
    }


    /// <summary>
    /// 3	点击弹出支付界面	商城点击购买钻石进入支付弹框
    /// </summary>
    /// <param name="itemID">道具ID</param>
    public static void TrackAFClickToPay(string itemID)
    {
        Singleton<AppsFlyerObject>.Instance.InitAppsFlyerSDK();
        Dictionary<string, string> dicClickPay = new Dictionary<string, string>(){
            {"G",AnalysisConstant.IsInLevel == false?(AnalysisConstant.Level - 1).ToString():AnalysisConstant.Level.ToString()},
            {"S",AnalysisConstant.DiamondSource},
            {"I",itemID},
        };
        dicClickPay.SetKeysDefaultValue(new string[] { "M" }, AnalysisConstant.DefaultValue, true);
        AnalysisConstant.SetDictData(dicClickPay, "F", Singleton<UPTraceAnalysisObject>.Instance.IsInLevel);

        TrackEvent(AnalysisConstant.AnalysisKeyField.KEY_EnterPay, dicClickPay);
        GameDebug.Log(string.Format("打点AF:点击进入支付窗口 M:{0}'F:{1}'G:{2}'S:{3}'I:{4}",
       dicClickPay["M"], dicClickPay["F"], dicClickPay["G"], dicClickPay["S"], dicClickPay["I"]));
    }

    /// <summary>
    /// 4	支付成功
    /// </summary>
    public static void TrackAFPaySuccess(string productID, string orderID, int coin1Number, int coin2Number = 0)
    {
        Singleton<AppsFlyerObject>.Instance.InitAppsFlyerSDK();
        // G can be Level - 1 outside a level, while C and D always hold Level itself. For example,
        // Level 12 outside a level gives G "11", C "12" and D "12". A and B are the two coin
        // counts, and B is "0" when the caller leaves it out.
        Dictionary<string, string> dicPaySucceed = new Dictionary<string, string>(){
            {"U",AnalysisConstant.PlayerID},  
            {"G",AnalysisConstant.IsInLevel == false?(AnalysisConstant.Level - 1).ToString():AnalysisConstant.Level.ToString()},
            {"S",AnalysisConstant.DiamondSource},
            {"I",productID},
            {"T",orderID},
            {"A",coin1Number.ToString()},
            {"B",coin2Number.ToString()},
            {"C",AnalysisConstant.Level.ToString()},
            {"D",AnalysisConstant.Level.ToString()},
        };
        AnalysisConstant.SetDictData(dicPaySucceed, "F", Singleton<UPTraceAnalysisObject>.Instance.IsInLevel);
        // M, L and V are filled by the defaults call after F is set, and the log reads all three
        // back.
        dicPaySucceed.SetKeysDefaultValue(new string[] { "M", "L", "V" }, AnalysisConstant.DefaultValue, true);
        TrackEvent(AnalysisConstant.AnalysisKeyField.KEY_PaySuccess, dicPaySucceed);
        GameDebug.Log(string.Format("打点AF:支付成功 U:{0}'M:{1}'F:{2}'G:{3}'S:{4}'I:{5}'T:{6}'L:{7}'V:{8}'A:{9}'B:{10}'C:{11}'D:{12}",
      dicPaySucceed["U"], dicPaySucceed["M"], dicPaySucceed["F"], dicPaySucceed["G"], dicPaySucceed["S"], dicPaySucceed["I"], dicPaySucceed["T"],
      dicPaySucceed["L"], dicPaySucceed["V"], dicPaySucceed["A"], dicPaySucceed["B"], dicPaySucceed["C"], dicPaySucceed["D"]));
    }



    /// <summary>
    /// 成功登录时 上报用户状态信息
    /// </summary>
    public static void TrackAFLoginSuccessUserInfo()
    {
        Singleton<AppsFlyerObject>.Instance.InitAppsFlyerSDK();
        // A is the current Diamond count; L, V, E and B are added by the defaults call below.
        Dictionary<string, string> dicPlayerInfo = new Dictionary<string, string>(){
         {"U",AnalysisConstant.PlayerID},
         {"A",AnalysisConstant.Diamond.ToString()},
         {"C",AnalysisConstant.Level.ToString()},
         {"D",AnalysisConstant.Level.ToString()},
     };
        dicPlayerInfo.SetKeysDefaultValue(new string[] { "L", "V", "E", "B" }, AnalysisConstant.DefaultValue, true);
        TrackEvent(AnalysisConstant.AnalysisKeyField.KEY_LoginSuccess, dicPlayerInfo);
        // The log lists the fields in a different order from the dictionary, with each placeholder
        // index matching its argument position.
        GameDebug.Log(string.Format("打点AF:成功登录时,上报用户状态信息 U:{0}'L:{1}'V:{2}'A:{3}'B:{4}'C:{5}'D:{6}'E:{7}",
          dicPlayerInfo["U"], dicPlayerInfo["L"], dicPlayerInfo["V"], dicPlayerInfo["A"],
          dicPlayerInfo["B"], dicPlayerInfo["C"], dicPlayerInfo["D"], dicPlayerInfo["E"]));
    }

    /// <summary>
    /// 登陆
    /// </summary>
    /// <param name="loginType">登陆 类型</param>
    public static void TrackAFLoginType(AnalysisConstant.ELoginType loginType)
    {
        Singleton<AppsFlyerObject>.Instance.InitAppsFlyerSDK();
        // loginType.ToString() sends the enum member's name, not its number.
        Dictionary<string, string> dicPlayerInfo = new Dictionary<string, string>()
           {
               { "LoginType", loginType.ToString() }
           };

        TrackEvent(AnalysisConstant.AnalysisKeyField.KEY_Login, dicPlayerInfo);
        GameDebug.Log(string.Format("打点AF:登陆方式 :{0}", loginType.ToString()));
    }

    /// <summary>
    /// 记录点击主界面可交互图标
    /// </summary>
    /// <param name="interactionIcon">Interaction icon.</param>
    public static void TrackAFClickInteractionIcon(AnalysisConstant.EInteractionIcon interactionIcon)
    {
        Singleton<AppsFlyerObject>.Instance.InitAppsFlyerSDK();
        // Unlike TrackAFLoginType, this sends the icon as its integer enum value, so a member with
        // value 3 goes out as "3".
        Dictionary<string, string> dic = new Dictionary<string, string>()
           {
               { "ItemID", ((int)interactionIcon).ToString() }
           };
        TrackEvent(AnalysisConstant.AnalysisKeyField.KEY_ClickInteractionItem, dic);
        GameDebug.Log(string.Format("打点AF:点击主界面可交互图标 :{0}", ((int)interactionIcon).ToString()));
    }

    /// <summary>
    /// 记录新手引导
    /// </summary>
    public static void TrackAFUserGuide(int guideID)
    {
        Singleton<AppsFlyerObject>.Instance.InitAppsFlyerSDK();
        // guideID is sent as its decimal text.
        Dictionary<string, string> dic = new Dictionary<string, string>()
           {
               { "GuideID", guideID.ToString() }
           };
        TrackEvent(AnalysisConstant.AnalysisKeyField.KEY_UserGuide, dic);
        GameDebug.Log(string.Format("打点AF:新手引导 :{0}", guideID.ToString()));
    }


    /// <summary>
    /// 关卡开始
    /// </summary>
    /// <param name="coinNumber">消耗钻石数量</param>
    public static void TrackAFLevelGameStart(int coinNumber, AnalysisConstant.ECoinType coinType)
    {
        Singleton<AppsFlyerObject>.Instance.InitAppsFlyerSDK();
        Dictionary<string, string> dicLevelStart = new Dictionary<string, string>()
           {
                { "U", AnalysisConstant.PlayerID },
               { "G", AnalysisConstant.Level.ToString() },
               { "A", coinNumber.ToString() },
               { "I", coinType.ToString() },
           };
        dicLevelStart.SetKeysDefaultValue(new string[] { "M" }, AnalysisConstant.DefaultValue, true);
        TrackEvent(AnalysisConstant.AnalysisKeyField.KEY_LevelStart, dicLevelStart);
        GameDebug.Log(string.Format("打点AF:关卡开始 U:{0}'M:{1}'G:{2}'A:{3}'I:{4}",
          dicLevelStart["U"], dicLevelStart["M"], dicLevelStart["G"], dicLevelStart["A"], dicLevelStart["I"]));
    }



    /// <summary>
    /// 关卡结束
    /// </summary>
    /// <param name="gameDuration">关卡进行时常</param>
    /// <param name="earnCoinNumber">获得钻石数量</param>
    /// <param name="costCoinNumber">付出钻石数量</param>
    /// <param name="gameResult">游戏关卡结果</param>
    /// <param name="isFirstPlayLevel">是否是初见通关</param>
    public static void TrackAFLevelGameEnd(float gameDuration, int earnCoinNumber, int costCoinNumber, AnalysisConstant.EGameResult gameResult, bool isFirstPlayLevel, bool isUseProp, int costStepsNumber)
    {
        Singleton<AppsFlyerObject>.Instance.InitAppsFlyerSDK();
        // D is gameDuration floored while still a float, so 45.8 is sent as "45". P is the
        // result's integer value. No log line follows this event.
        Dictionary<string, string> dicLevelEnd = new Dictionary<string, string>()
           {
               { "U", AnalysisConstant.PlayerID },
               { "G", AnalysisConstant.Level.ToString() },
               { "D", Mathf.Floor(gameDuration).ToString() },
               { "C", costCoinNumber.ToString() },
               { "P", ((int)gameResult).ToString() },
               { "S", earnCoinNumber.ToString() },
               { "T", costStepsNumber.ToString() },
           };
        dicLevelEnd.SetKeysDefaultValue(new string[] { "M", "L" }, AnalysisConstant.DefaultValue, true);
        AnalysisConstant.SetDictData(dicLevelEnd, "F", isFirstPlayLevel);
        AnalysisConstant.SetDictData(dicLevelEnd, "I", isUseProp);

        TrackEvent(AnalysisConstant.AnalysisKeyField.KEY_LevelEnd, dicLevelEnd);
    }



    /// <summary>
    /// 虚拟币变动
    /// </summary>
    /// <param name="moneyDelta">变动钻石数量</param>
    /// <param name="money">钻石数量</param>
    /// <param name="isReduce">是否是减少操作</param>
    public static void TrackAFCurrencyChange(string triggerEvent, AnalysisConstant.ECoinType coinType, int moneyDelta, int money, bool isReduce = false)
    {
        Singleton<AppsFlyerObject>.Instance.InitAppsFlyerSDK();

        Dictionary<string, string> dicCoinChange = new Dictionary<string, string>(){
         { "U",AnalysisConstant.PlayerID},
         { "G",AnalysisConstant.Level.ToString()},
      
     };
        // A null or an empty trigger event both become string.Empty, so E always holds a string.
        if (string.IsNullOrEmpty(triggerEvent))
        {
            dicCoinChange.Add("E", string.Empty);
        }
        else
        {
            dicCoinChange.Add("E", triggerEvent);
        }
        dicCoinChange.Add("I", coinType.ToString());
        dicCoinChange.Add("C", moneyDelta.ToString());
        dicCoinChange.Add("A", money.ToString());
        dicCoinChange.SetKeysDefaultValue(new string[] { "M" }, AnalysisConstant.DefaultValue, true);
        // O records isReduce. moneyDelta is sent as given, so the sign of C is whatever the caller
        // passes, and O is left out of the log line below.
        AnalysisConstant.SetDictData(dicCoinChange, "O", isReduce);


        TrackEvent(AnalysisConstant.AnalysisKeyField.KEY_CoinChange, dicCoinChange);
        GameDebug.Log(string.Format("打点AF:虚拟货币产生变动 U:{0}'M:{1}'G:{2}'E:{3}'I:{4}'C:{5}'A:{6}",
      dicCoinChange["U"], dicCoinChange["M"], dicCoinChange["G"], dicCoinChange["E"],
      dicCoinChange["I"], dicCoinChange["C"], dicCoinChange["A"]));
    }



    /// <summary>
    /// 虚拟物品变动
    /// </summary>
    public static void TrackAFItemChange(string triggerEvent, int itemID, int itemDelta, int itemCount, bool isReduce = false)
    {
        // The method returns before the SDK init and before any dictionary is built, so such a
        // call has no effect. A zero count after login init, or a nonzero count before it, is
        // still sent.
        if (false == AnalysisConstant.IsLoginInit && itemCount == 0)
        {
            //因为AF和GoogleAnalysis是并行执行，GoogleAnalysis中的ItemCount是ab实验相关的，当没有成功执行或还没有执行到此处时会报错，因此不执行
            //暂时方案_早于登陆中道具数量初始化时，屏蔽0的道具变动。
            return;
        }

        Singleton<AppsFlyerObject>.Instance.InitAppsFlyerSDK();
        Dictionary<string, string> dicItemChange = new Dictionary<string, string>(){
         {"U",AnalysisConstant.PlayerID},
         {"G",AnalysisConstant.Level.ToString()},
      };
        if (string.IsNullOrEmpty(triggerEvent))
        {
            dicItemChange.Add("E", string.Empty);
        }
        else
        {
            dicItemChange.Add("E", triggerEvent);
        }

        dicItemChange.Add("I", itemID.ToString());
        dicItemChange.Add("C", itemDelta.ToString());
        // A is the item count the caller passes, whereas TrackAFEventGetLife reads its count from
        // AnalysisConstant.LifeCount.
        dicItemChange.Add("A", itemCount.ToString());
        dicItemChange.SetKeysDefaultValue(new string[] { "M" }, AnalysisConstant.DefaultValue, true);
        AnalysisConstant.SetDictData(dicItemChange, "O", isReduce);
        TrackEvent(AnalysisConstant.AnalysisKeyField.KEY_ItemChange, dicItemChange);
        GameDebug.Log(string.Format("打点AF:虚拟物品产生变动 U:{0}'M:{1}'G:{2}'E:{3}'I:{4}'C:{5}'A:{6}",
      dicItemChange["U"], dicItemChange["M"], dicItemChange["G"], dicItemChange["E"],
      dicItemChange["I"], dicItemChange["C"], dicItemChange["A"]));
    }

    /// <summary>
    /// 体力产生变动
    /// </summary>
    public static void TrackAFEventGetLife(string triggerEvent, int lifeDelta, bool isReduce = false)
    {
        Singleton<AppsFlyerObject>.Instance.InitAppsFlyerSDK();
        Dictionary<string, string> dicLifeChange = new Dictionary<string, string>(){
         {"U",AnalysisConstant.PlayerID},
         {"G",AnalysisConstant.Level.ToString()},
      };
        if (string.IsNullOrEmpty(triggerEvent))
        {
            dicLifeChange.Add("E", string.Empty);
        }
        else
        {
            dicLifeChange.Add("E", triggerEvent);
        }

        dicLifeChange.Add("C", lifeDelta.ToString());
        // A is read from shared state at call time, so it is LifeCount as it stands when this
        // runs, whether or not the caller has applied lifeDelta yet.
        dicLifeChange.Add("A", AnalysisConstant.LifeCount.ToString());
        dicLifeChange.SetKeysDefaultValue(new string[] { "M" }, AnalysisConstant.DefaultValue, true);
        AnalysisConstant.SetDictData(dicLifeChange, "O", isReduce);
        TrackEvent(AnalysisConstant.AnalysisKeyField.KEY_LifeChange, dicLifeChange);
        GameDebug.Log(string.Format("打点AF:体力产生变动 U:{0}'M:{1}'G:{2}'E:{3}'C:{4}'A:{5}",
     dicLifeChange["U"], dicLifeChange["M"], dicLifeChange["G"],
     dicLifeChange["E"], dicLifeChange["C"], dicLifeChange["A"]));
    }



    /// <summary>
    /// 激励视频入口点击
    /// </summary>
    public static void TrackAFVideoAdsClick(string adEntranceSource, bool isAdsReady, int buttonState)
    {
        Singleton<AppsFlyerObject>.Instance.InitAppsFlyerSDK();
        // R comes from isAdsReady through SetDictData, and S is the button state as a number.
        Dictionary<string, string> dicVideoComsumeClick = new Dictionary<string, string>(){
         {"I",adEntranceSource},
         {"S",buttonState.ToString()},
      };
        AnalysisConstant.SetDictData(dicVideoComsumeClick, "R", isAdsReady);
        TrackEvent(AnalysisConstant.AnalysisKeyField.KEY_ClickAdsVideo, dicVideoComsumeClick);
        GameDebug.Log(string.Format("打点AF:激励视频广告入口被点击 I:{0}'R:{1}'S:{2}",
         dicVideoComsumeClick["I"], dicVideoComsumeClick["R"], dicVideoComsumeClick["S"]));
    }

    /// <summary>
    /// 激励视频展示
    /// </summary>
    public static void TrackAFVideoAdsShow(string adEntranceSource, bool isAdsReady, string noAdsReason, int buttonState)
    {
        Singleton<AppsFlyerObject>.Instance.InitAppsFlyerSDK();
        // E takes noAdsReason as given, without the null-to-empty step applied to trigger events.
        Dictionary<string, string> dicVideoComsumeShow = new Dictionary<string, string>(){
         {"I",adEntranceSource},
         {"E",noAdsReason},
         {"S",buttonState.ToString()},
      };
        AnalysisConstant.SetDictData(dicVideoComsumeShow, "R", isAdsReady);
        TrackEvent(AnalysisConstant.AnalysisKeyField.KEY_ShowAdsVideo, dicVideoComsumeShow);
        GameDebug.Log(string.Format("打点AF:激励视频广告展示 I:{0}'R:{1}'E:{2}'S:{3}",
        dicVideoComsumeShow["I"], dicVideoComsumeShow["R"], dicVideoComsumeShow["E"], dicVideoComsumeShow["S"]));
    }

    /// <summary>
    /// 激励插屏广告入口展示
    /// </summary>
    public static void TrackAFBannerAdsShow(string adEntranceSource, bool isAdsReady, string noAdsReason)
    {
        Singleton<AppsFlyerObject>.Instance.InitAppsFlyerSDK();
        // Fields are built as in TrackAFVideoAdsShow, minus the button state.
        Dictionary<string, string> dicVideoInterstitialShow = new Dictionary<string, string>(){
         {"I",adEntranceSource},
         {"E",noAdsReason},
      };
        AnalysisConstant.SetDictData(dicVideoInterstitialShow, "R", isAdsReady);
        TrackEvent(AnalysisConstant.AnalysisKeyField.KEY_ShowBannerAds, dicVideoInterstitialShow);

        GameDebug.Log(string.Format("打点AF:激励插屏广告入口展示 I:{0}'R:{1}'E:{2}",
          dicVideoInterstitialShow["I"], dicVideoInterstitialShow["R"], dicVideoInterstitialShow["E"]));
    }


    /// <summary>
    /// 新手教程
    /// </summary>
    public static void IncreaseLevel(int level)
    {
        // Every entry whose key is below level is checked, and the stored level is read again for
        // each entry. Once one milestone fires and stores level, every later entry in this loop
        // sees a stored value above its key and is skipped. So at most one milestone is sent per
        // call: the first that qualifies in the dictionary's enumeration.
        foreach (var item in _checkLevelActionList)
        {
            // For example, with "UserLevel" at 2 and level 9, only keys 8 and 1 pass this test.
            // Key 1 is skipped because 2 > 1, and key 8 fires because 2 <= 8, after which 9 is
            // stored.
            if (level > item.Key)
            {
                // A missing entry reads as 1, so on a fresh install key 1 is still open, and a
                // call with level 2 fires TrackAFLevel01.
                int userLevel = PlayerPrefs.GetInt("UserLevel", 1);
                // A report is sent only while the stored level has not passed this milestone, so
                // none is sent twice. A lower level passed later, for example on a replay, fires
                // nothing.
                if (userLevel <= item.Key)
                {
                    item.Value();
                    // The called level is stored, not the key, so the stored value moves past
                    // every milestone below level. With level 30 and a stored 1, the milestones
                    // below 30 other than the one that fired are never sent afterwards.
                    PlayerPrefs.SetInt("UserLevel", level);
                }
            }
        }
    }
    /// <summary>
    /// These milestone methods are private and referenced only from the table, so IncreaseLevel is
    /// their only entry point. Each initialises the SDK, sends a fixed event name with no
    /// parameters, and writes a log line.
    /// </summary>
    private static void TrackAFTutorial()
    {
        Singleton<AppsFlyerObject>.Instance.InitAppsFlyerSDK();
        TrackEvent("af_tutorial");
        GameDebug.Log("打点AF:完成新手教程（第25关首次通过）");
    }
    
    private static void TrackAFLevel01()
    {
        Singleton<AppsFlyerObject>.Instance.InitAppsFlyerSDK();
        TrackEvent("af_level_01");
        GameDebug.Log("打点AF:第1关首次通过");
    }

    private static void TrackAFDailySign()
    {
        Singleton<AppsFlyerObject>.Instance.InitAppsFlyerSDK();
        TrackEvent("af_DailySign");
        GameDebug.Log("打点AF:第10关首次通过");
    }

    private static void TrackAFPorch1_1()
    {
        Singleton<AppsFlyerObject>.Instance.InitAppsFlyerSDK();
        TrackEvent("af_Porch_1-1");
        GameDebug.Log("打点AF:第8关首次通过");
    }

    private static void TrackAFLivingRoom2_1()
    {
        Singleton<AppsFlyerObject>.Instance.InitAppsFlyerSDK();
        TrackEvent("af_Livingroom_2-1");
        GameDebug.Log("打点AF:第19关首次通过");
    }

    private static void TrackAFLivingRoom2_2()
    {
        Singleton<AppsFlyerObject>.Instance.InitAppsFlyerSDK();
        TrackEvent("af_Livingroom_2-2");
        GameDebug.Log("打点AF:第35关首次通过");
    }

    private static void TrackAFLivingRoom2_3()
    {
        Singleton<AppsFlyerObject>.Instance.InitAppsFlyerSDK();
        TrackEvent("af_Livingroom_2-3");
        GameDebug.Log("打点AF:第55关首次通过");
    }

    private static void TrackAFLivingRoom2_4()
    {
        Singleton<AppsFlyerObject>.Instance.InitAppsFlyerSDK();
        TrackEvent("af_Livingroom_2-4");
        GameDebug.Log("打点AF:第80关首次通过");
    }

    private static void TrackAFKitchen3_1()
    {
        Singleton<AppsFlyerObject>.Instance.InitAppsFlyerSDK();
        TrackEvent("af_Kitchen_3-1");
        GameDebug.Log("打点AF:第104关首次通过");
    }

    private static void TrackAFKitchen3_2()
    {
        Singleton<AppsFlyerObject>.Instance.InitAppsFlyerSDK();
        TrackEvent("af_Kitchen_3-2");
        GameDebug.Log("打点AF:第125关首次通过");
    }

    private static void TrackAFKitchen3_3()
    {
        Singleton<AppsFlyerObject>.Instance.InitAppsFlyerSDK();
        TrackEvent("af_Kitchen_3-3");
        GameDebug.Log("打点AF:第152关首次通过");
    }

    private static void TrackAFKitchen3_4()
    {
        Singleton<AppsFlyerObject>.Instance.InitAppsFlyerSDK();
        TrackEvent("af_Kitchen_3-4");
        GameDebug.Log("打点AF:第184关首次通过");
    }

    private static void TrackAFKitchen3_5()
    {
        Singleton<AppsFlyerObject>.Instance.InitAppsFlyerSDK();
        TrackEvent("af_Kitchen_3-5");
        GameDebug.Log("打点AF:第212关首次通过");
    }

    private static void TrackAFKitchen3_6()
    {
        Singleton<AppsFlyerObject>.Instance.InitAppsFlyerSDK();
        TrackEvent("af_Kitchen_3-6");
        GameDebug.Log("打点AF:第239关首次通过");
    }


    /// <summary>
    /// Tracks the event.
    /// </summary>
    /// <param name="key">Key.</param>
    /// <param name="dic">Dic.</param>
    private static void TrackEvent(string key, Dictionary<string, string> dic = null)
    {
        // This uses Unity's Debug.Log rather than GameDebug.Log and records only the event key.
        Debug.Log(string.Format("AppsFlyer SDK Track key:{0}", key));
        // A null dic is replaced with a new empty dictionary, so callers may leave parameters out;
        // any other dictionary is passed on as built.
        AppsFlyer.trackRichEvent(key, dic ?? new Dictionary<string, string>());
    }
}
