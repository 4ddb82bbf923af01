using System.Collections.Generic;

/// <summary>
/// Shared names and values of the analytics reports (UPTraceAnalysisManager and
/// AppsFlyerTrackerManager): event keys, the enums the reports carry, the player values read
/// when a report is built, and the helpers that fill a report's dictionary.
/// </summary>
public static class AnalysisConstant
{
    /// <summary>
    /// Event keys of the reports.
    /// </summary>
    public static class AnalysisKeyField
    {
        public const string KEY_EnterApp = "EnterApp";
        public const string KEY_GameTime = "GameTime";
        public const string KEY_EnterShop = "EnterShop";
        public const string KEY_ExceptionEnterShop = "ExceptionEnterShop";
        public const string KEY_EnterPay = "EnterPay";
        public const string KEY_PaySuccess = "PaySuccess";
        public const string KEY_LoginSuccess = "LoginSuccess";
        public const string KEY_Login = "Login";
        public const string KEY_ClickInteractionItem = "ClickInteractionItem";
        public const string KEY_UserGuide = "UserGuide";
        public const string KEY_LevelStart = "LevelStart";
        public const string KEY_LevelEnd = "LevelEnd";
        public const string KEY_CoinChange = "CoinChange";
        public const string KEY_ItemChange = "ItemChange";
        public const string KEY_LifeChange = "LifeChange";
        public const string KEY_ClickAdsVideo = "ClickAdsVideo";
        public const string KEY_ShowAdsVideo = "ShowAdsVideo";
        public const string KEY_ShowBannerAds = "ShowBannerAds";
        public const string KEY_Payment = "Payment";
    }

    /// <summary>
    /// What caused an item or currency change; reported by name.
    /// </summary>
    public enum ETrigger
    {
        ResetItems,
        RefreshItems,
        BuyItem,
        AdReward,
        AddLove,
        AllCoupons,
        AllSkin,
        SetEmpty,
        FBLikeReward,
        FaceBook,
        LoginReward,
        Lottory,
        MapGiftGain,
        PickNode,
        PuzzleGameEnd,
        RatingReward,
        SpinReward,
        Step,
        WeeklyCard,
        WelcomeBackReward,
    }

    public enum ECoinType
    {
        Coin,
        Diamond,
    }

    /// <summary>
    /// Interaction icons of the main screens; reported by number.
    /// </summary>
    public enum EInteractionIcon
    {
        MainLevel,
        MainLife,
        MainSetting,
        TopDiamondCoin,
        ShopDiamond,
        SpinGameSpin,
        SpinGameFreeSpin,
        SpinGameQuit,
    }

    /// <summary>
    /// Result of a level; reported by number.
    /// </summary>
    public enum EGameResult
    {
        Fail,
    }

    /// <summary>
    /// How the player logged in; reported by name. No code names a member yet.
    /// </summary>
    public enum ELoginType
    {
    }

    /// <summary>
    /// Value of a report key the game has no value for.
    /// </summary>
    public const string DefaultValue = "";

    /// <summary>
    /// Set once the login has initialised the item counts; until then zero item changes are not
    /// reported.
    /// </summary>
    public static bool IsLoginInit { get; set; }

    public static string PlayerID
    {
        get { return UserStatusManager.Instance.GetCurrentUserId(); }
    }

    /// <summary>
    /// The level the player is on: one past the last cleared level.
    /// </summary>
    public static int Level
    {
        get { return UserStatusManager.Instance.GetClearedLevel() + 1; }
    }

    /// <summary>
    /// True while a level is being played.
    /// </summary>
    public static bool IsInLevel
    {
        get
        {
            UnityScene scene = UnityScene.GetCurrentScene();
            return scene != null && scene.CurrentSceneType == UnityScene.SceneType.GamePuzzleMain;
        }
    }

    /// <summary>
    /// Where the diamond shop was opened from.
    /// </summary>
    public static string DiamondSource
    {
        get { return UserStatusManager.currentDiamondStatus.ToString(); }
    }

    public static int Diamond
    {
        get { return UserItemManager.Instance.GetCount(UserItemManager.diamondId); }
    }

    public static int LifeCount
    {
        get { return UserItemManager.Instance.GetCount(UserItemManager.staminaId); }
    }

    /// <summary>
    /// Writes a flag into a report as "1" or "0", replacing any value under the key.
    /// </summary>
    public static void SetDictData(Dictionary<string, string> dic, string key, bool value)
    {
        dic[key] = value ? "1" : "0";
    }

    /// <summary>
    /// Gives each key the default value. With keepExisting, a key already in the report keeps its
    /// value; otherwise it is overwritten.
    /// </summary>
    public static void SetKeysDefaultValue(this Dictionary<string, string> dic, string[] keys, string defaultValue, bool keepExisting)
    {
        foreach (string key in keys)
        {
            if (keepExisting && dic.ContainsKey(key))
            {
                continue;
            }
            dic[key] = defaultValue;
        }
    }
}
