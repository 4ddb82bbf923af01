/*
 * Holds one user's saved status record and moves it through ES2Reader and ES2Writer, deriving
 * every entry's tag with TagWithId and naming the file by SaveName. The core is mStatus, a list of
 * longs indexed by StatusType: Read pads a shorter saved list through RefreshStatus, and Reset
 * rebuilds it with defaults through ResetStatus. Read loads each other field only when its tag
 * exists; a missing tag clears the lists that have a reset helper and leaves the rest at their
 * current values. Write stores every data field except mIconUrl. Accessors hand out the list
 * fields themselves for callers to change.
 */
using System;
using System.Collections.Generic;
using System.Linq;

/*
 * user status is specifically designed
 * to store system flag. e.g : step count, trial, unlock stage, 
 * how far user to reach to a certain unlock stage, etc.
 * 
 * this 'status flag' system also stores date time ticks, so you can
 * calculate time-based events e.g : energy regeneration, day reward, hint refill.
 * 
 * note for developer : only create new flag in this class
 * dont tamper with old id.
 */

#region UserStatus
public class UserStatus : UserData
{
    /// <summary>
    /// Each value is a fixed index into mStatus, and saved values are matched to flags only by
    /// position. A new flag goes just before Count with the next number, and Count rises by one.
    /// Renumbering or removing a flag would shift every saved value after it into the wrong slot.
    /// </summary>
    public enum StatusType
    {
        /// <summary>
        /// Used as an index, this would ask mStatus for element -1, which List&lt;long&gt; rejects
        /// with ArgumentOutOfRangeException.
        /// </summary>
        None = -1,                      //Never ever use this, (only used to return indicate null)
        MainLevel = 0,                  //Main stage
        UnlockWorld = 1,                //Track if idol in idol page is unlocked or not
        StarRewardID = 2,               //Track if star reward on chapter page is already given or not
        StaminaTicks = 3,               //Track last stamina regeneration time
        MagicTicks = 4,                 //Track last magic energy regeneration time
        SavedCurrentTicks = 5,          //Track saved current time
        ChallengeScore = 6,             //Track high score of challenge mode (Must be derived before School ever replace this feature)
        KitchenUnlockIndex = 7,         //Track kitchen store index unlock
        KitchenStoreUnlockTimes = 8,    //Track final timer for kitchen store
        UpdateTicks = 9,                //Track last energy regeneration time
        CurrentDay = 10,                //Track current day of day reward
        UnlockLevel = 11,               //Track which level is unlocked
        TotalLifeSend = 12,             //Track total life sent
        TotalLifeReceive = 13,          //Track total life receive
        TotalUnlockSend = 14,           //Track total life unlock send
        UnlimitedStaminaTicks = 15,     //Track time for unlimited life function
        TotalIAP = 16,                  //Track total IAP by this user
        TotalPlusFiveAdSeen = 17,       //Track total plus 5 ad seen by this user
        PlusFiveAdTicks = 18,           //Track last plus 5 ad seen by this user
        TotalFreeSkinAdSeen = 19,       //Track total free skin ad seen by this user
        FreeSkinAdTicks = 20,           //Track last free skin ad seen by this user
        MusicToggle = 21,               //Track is music on or off
        SoundToggle = 22,               //Track is sound on or off
        NotificationToggle = 23,        //Track is notification on or off
        TotalMapAdSeen = 24,            //Track total map ad seen by this user
        MapAdTicks = 25,                //Track last map ad seen by this user
        CurrentMonth = 26,              //Track current month of month reward
        CurrentYear = 27,               //Track current year of month reward
        FacebookRewardReceived = 28,    //Track Facebook reward has been claimed by this user or not
        PendingCoin = 29,               //Track once pending coin has been increased to ensure user stay playing
        PendingDiamond = 30,            //Track once diamond coin has been increased to ensure user stay playing
        UpdateUserInfoInRank = 31,      //Track whether user already update his/her current rank info or not
        FeedbackTimes = 32,             //Track how many times user has give feedback in this app
        FeedbackTimesDaily = 33,        //Track how many times user has give feedback in this app
        SessionCount = 34,              //Track how many times user has launch this app
        RatingMaxLevel = 35,
        RatingTime = 36,

        RatingReward = 37,
        SkinUses = 38,
        ConsecutiveLogin = 39,
        LastLoginTime = 40,
        LastUsedCharId = 41,
        ABTestId = 42,
        RegisterDate = 43,
        StarterPackReceived = 44,
        AccumulateLogin = 45,

        LastMapStatus = 46,
        LastVisitedLevel = 47,
        PurchaseDavinci = 48,
        /// <summary>
        /// UserItemManager.TryToAddStamina passes this type to UserStatusManager.GetItemIDByType to
        /// find which item to add.
        /// </summary>
        StaminaTicksUTC = 49,

        StarterPackPopup = 50,
        StarterPackPopupCount = 51,
        PurchaseFailCount = 52,
        LastPurchaseFailCount = 53,
        PurchaseHotDeal = 54,

        LastUsedOwnedCharId = 55,
        ClawMachineTicks = 56,
        FreeClawMachineUsed = 57,
        UnfinishedClawRewardId = 58,
        DuplicateItemExchange = 59, 
        DuplicateItemType = 60,

        TutorLottoryUsed = 61,
        HaveNewSkin = 62,
        LastInterstitialTicks = 63,
        ClawMachinePopup = 64,
        FreeStaminaCount = 65,
        FreeStaminaTicks = 66,
        LastDailyBonusDays = 67,
        TotalIAPValue = 68,

        AdCoinShopTime = 69,
        AdCoinShopTick = 70,
        AdFreeHammerTime = 71,
        AdFreeHammerTick = 72,
        AdFreeStaminaTime = 73,
        AdFreeStaminaTick = 74,

        OutOfLifeTime = 75,
        TotalStaminaPurchaseTime = 76,
        TotalStaminaIAPTime = 77,
        TotalHammerPurchaseTime = 78,
        TotalHammerIAPTime = 79,
        TotalFailTime = 80,
        LevelStartTick = 81,
        AdInterTime = 82,
        AdInterTick = 83,
        LevelTrialTick = 84,

        HalloweenEvent = 85,
        FirstLoginYear = 86,
        FirstLoginDay = 87,
        TotalSessionToday = 88,
        IntallTimeTick = 89,
        FacebookBindTick = 90,
        LastIAPTick = 91,
        LastLoginTick = 92,
        IAPMax = 93,
        PlayCount = 94,
        ClaimPackage3 = 95,
        ClaimPackage5 = 96,
        ClaimPackage7 = 97,
        LastPlayTick = 98,

        ChristmasProgress = 99,
        /// <summary>
        /// RefreshStatus gives this slot 2 instead of 0 when the slot is first created.
        /// </summary>
        ChristmasTicket = 100,
        ChristmasTick = 101,
        ChristmasEvent = 102,
        /// <summary>
        /// Starts at 1 when RefreshStatus creates the slot.
        /// </summary>
        ChristmasAdTicket = 103,
        ChristmasPurchasedTicket = 104,
        
        TotalChallengeTime = 105,
        EnterThemeTrigger = 106,

        PurchaseWeeklyCardTick = 107,
        WeeklyCardStatus = 108,
        DoubleCoinStatus = 109,

        ChristmasTreeStatus = 110,

        CardRenewStatus = 111,
        InterstitialImpression = 112,
        TotalCoins = 113,
        TotalHammers = 114,
        TotalPlusSteps = 115,
        TotalStamina = 116,
        CardSaleNotif = 117,
        CardSaleTick = 118,
        TotalWeekly = 119,

        LastThemeCount = 120,
        LastThemeTimerId = 121,
        LastSeenThemeId = 122,
        NextPack = 123,
        CatThemeNotifTimer = 124,
        ThemeTriggerTotal = 125,
        ThemeTriggerToday = 126,

        FBLikeReward = 127,
        FBLikeTime = 128,
        TotalPlayCountBefore = 129,
        TotalPlayCount = 130,
        LevelModification = 131,

        TotalRewardedStartTime = 132,
        TotalRewardedEndTime = 133,
        TotalInterCount = 134,
        TotalInterTime = 135,
        FailTimeToday = 136,
        FailALotCount = 137,
        FailPackageTimer = 138,

        ValentinePackageCount = 139,
        LastWeekEndSaleTick = 140,

        SunflowerProgress = 141,
        SunflowerTotal = 142,
        /// <summary>
        /// Starts at 3 when RefreshStatus creates the slot.
        /// </summary>
        SunflowerTicket = 143,
        LastEventTick = 144,
        PurchaseCountToday = 145,
        ChickProgress = 146,
        /// <summary>
        /// Starts at 5 when RefreshStatus creates the slot.
        /// </summary>
        ChickTicket = 147,
        ChickStatus = 148,
        ChickTick = 149,
        TotalSpinCount = 150,
        NoAdsPurchase = 151,
        LastSubscriptionTick = 152,
        SubscriptionInstantBonusTime = 153,
        NoAdsNonConsume = 154,

        WeeklyCardType = 155,
        WeeklyCardTick2 = 156,
        WeeklyCardStatus2 = 157,

        AskLifeTick = 158,

        MaxTeamMember = 159,
        CurrentTeamMember = 160,
        TeamHelps = 161,
        TeamInvites = 162,
        TeamReceives = 163,

        ChickProgress2 = 164,
        /// <summary>
        /// Starts at 3 when RefreshStatus creates the slot.
        /// </summary>
        ChickTicket2 = 165,
        ChickStatus2 = 166,
        ChickTick2 = 167,

        /// <summary>
        /// Starts at -1 when RefreshStatus creates the slot, unlike the 0 most slots get.
        /// </summary>
        LastPackSaleId = 168,
        LastPackSaleTick = 169,

        StarterPackTime = 170, //this to set extra nudge by certain ID

        LastBonusLevel = 171, //to set Bonus Level Gone

        AdFreePackageTime = 172,
        AdFreePackageTick = 173,

        NextHotPack = 174,
        HotPackTick = 175,
        CountDownTick = 176,
        CountDownGift = 177,

        FacebookConnectTime = 178,
        HeartNotificationTime = 179,

        /// <summary>
        /// Read and RefreshStatus treat this as the full length of mStatus, so it must stay one
        /// above the last flag.
        /// </summary>
        Count = 180,    //Always put this flag as is
    }

    /// <summary>
    /// GetFileName returns this; because it is static and writable, changing it affects every
    /// UserStatus instance.
    /// </summary>
    public static string SaveName = "UserStatus";

    /// <summary>
    /// One long per StatusType, holding counters, flags and DateTime ticks alike; callers index it
    /// with (int)StatusType, so its length must be at least Count.
    /// </summary>
    protected List<long> mStatus = new List<long>();
    protected List<long> mTutors = new List<long>();
    protected List<int> mAchievement = new List<int>();
    protected List<bool> mTeamReward = new List<bool>();
    protected List<long> mThemeTrialTimer = new List<long>();
    protected List<int> mDoubleCoin = new List<int>();
    protected List<int> mComic = new List<int>();
    protected List<int> mUnlock = new List<int>();
    protected List<int> mMapRewardCollection = new List<int>();
    protected List<string> mObtainedThemes = new List<string>();
    protected List<int> mObtainedThemeIndex = new List<int>();
    /// <summary>
    /// Like mDoubleCoin, this is read only when its tag exists and is not cleared by Reset.
    /// </summary>
    protected HashSet<string> mFacebookLike = new HashSet<string>();

    /// <summary>
    /// Read and written like the ids below, but left untouched by Reset.
    /// </summary>
    protected string mInstallsSources = string.Empty;
    protected string mCampaign = string.Empty;


    protected string mUid= string.Empty;
    protected string mDid = string.Empty;
    //[[ this shouln't be here, but since the game launched already
    //we need to save this upon first start up -- lacky fix
    //not a smart one.
    protected string mFBid = string.Empty;
    protected string mAdId = string.Empty;
    protected string mDataId = string.Empty;
    //]]
    protected string mTeamId = string.Empty;
    protected string mTeamName = string.Empty;
    protected string mIconUrl = string.Empty;

    /// <summary>
    /// Icon bytes kept as a byte list; Reset clears it in place.
    /// </summary>
    List<byte> mIcon = new List<byte>();
    string mName = string.Empty;
    string mFacebookEmail = string.Empty;
    string mFeedbackEmail = string.Empty;

    List<RewardList> mRewardList = new List<RewardList>();

    string mActiveTime = string.Empty;
    /// <summary>
    /// Default versions and theme; Reset restores these exact strings.
    /// </summary>
    string mVersion = "1.0";
    string mSaleVersion = "1.0";
    string mTheme = "Classic";

    /// <summary>
    /// Read checks TagExists with these names and loads from TagWithId of the same name. Renaming
    /// one leaves data saved under the old name unread, and the field keeps its reset or default
    /// value.
    /// </summary>
    protected string mStatusName = "PlayerStatus";
    protected string mTutorialName = "TutorialChapter";
    protected string mTeamRewardName = "TeamReward";
    protected string mAchievementName = "PlayerAchievement";
    protected string mThemeTrialName = "ThemeTrial";
    protected string mComicName = "PlayerComic";
    protected string mMapRewardName = "MapRewardCollection";
    protected string mObtainedThemeName = "ObtainedThemeName";
    protected string mObtainedThemeIndexName = "ObtainedThemeIndex";

    protected string mSkinUnlockName = "SkinUnlocks";
    protected string mUidName = "Uid";
    protected string mDidName = "Did";
    protected string mFBIdName = "FBID";
    protected string mAdIdName = "AdID";
    protected string mDataIdName = "DataID";

    protected string mTeamIdName = "TeamID";
    protected string mTeamNameName = "TeamName";

    protected string mDoubleCoinName = "DoubleCoin";
    protected string mInstallsSourcesName = "InstallsSources";
    protected string mCampaignName = "Campaign";

    string mNameName = "Name";
    string mIconName = "Icon";
    string mFacebookEmailName = "FacebookEmail";
    string mFeedbackEmailName = "FeedbackEmail";
    string mActiveTimeName = "ActiveTime";
    string mFacebookLikeName = "FaceBookLike";

    string mVersionName = "Version";
    string mSaleVersionName = "SaleVersion";
    string mThemeName = "Theme";
    string mRewardListName = "RewardListName";

    /// <summary>
    /// Passes the id to the base class only; the lists stay empty until Read or Reset fills them.
    /// </summary>
    public UserStatus(int id) : base(id)
    { 

    }

    /// <summary>
    /// Loads every field whose tag is present. The lists that have a reset helper are cleared when
    /// their tag is missing; mFacebookLike, mDoubleCoin, mIcon and the strings keep their current
    /// values instead.
    /// </summary>
    public override void Read(ES2Reader reader)
    {
        // Without this tag, mStatus is left as it is, which for a new object is an empty list.
        if(TagExists(mStatusName))
        {
            mStatus = reader.ReadList<long>(TagWithId(mStatusName));

            // A list saved with an older flag set is shorter than Count and is padded here with
            // defaults; a list longer than Count stays as it is, since RefreshStatus only adds.
            if(mStatus.Count != (int)StatusType.Count)
            {
                RefreshStatus();
            }
        }

        if (TagExists(mTutorialName))
        {
            mTutors = reader.ReadList<long>(TagWithId(mTutorialName));
        }
        else
        {
            ResetTutors();
        }

        if(TagExists(mSkinUnlockName))
        {
            mUnlock = reader.ReadList<int>(TagWithId(mSkinUnlockName));
        }
        else
        {
            ResetUnlocks();
        }

        if(TagExists(mAchievementName))
        {
            mAchievement = reader.ReadList<int>(TagWithId(mAchievementName));
        }
        else
        {
            ResetAchievements();
        }

        if(TagExists(mTeamRewardName))
        {
            mTeamReward = reader.ReadList<bool>(TagWithId(mTeamRewardName));
        }
        else
        {
            ResetTeamRewards();
        }

        if(TagExists(mThemeTrialName))
        {
            mThemeTrialTimer = reader.ReadList<long>(TagWithId(mThemeTrialName));
        }
        else
        {
            ResetThemeTrialTimer();   
        }

        if(TagExists(mComicName))
        {
            mComic = reader.ReadList<int>(TagWithId(mComicName));
        }
        else
        {
            ResetComics();
        }

        if(TagExists(mMapRewardName))
        {
            mMapRewardCollection = reader.ReadList<int>(TagWithId(mMapRewardName));
        }
        else
        {
            ResetMapRewards();
        }

        if (TagExists(mObtainedThemeName))
        {
            mObtainedThemes = reader.ReadList<string>(TagWithId(mObtainedThemeName));
        }
        else
        {
            ResetThemes();
        }

        if (TagExists(mObtainedThemeIndexName))
        {
            mObtainedThemeIndex = reader.ReadList<int>(TagWithId(mObtainedThemeIndexName));
        }
        else
        {
            ResetThemeIndex();
        }

        if(TagExists(mFacebookLikeName))
        {
            mFacebookLike = reader.ReadHashSet<string>(TagWithId(mFacebookLikeName));
        }

        //[[ this shouldn't be here too, but again, we need this to be saved
        //before update to this version
        if(TagExists(mInstallsSourcesName))
        {
            // These id strings are read only when present; without the tag they stay empty, as set
            // at construction or by Reset.
            mInstallsSources = reader.Read<string>(TagWithId(mInstallsSourcesName));
        }

        if(TagExists(mCampaignName))
        {
            mCampaign = reader.Read<string>(TagWithId(mCampaignName));
        }

        if(TagExists(mUidName))
        {
            mUid = reader.Read<string>(TagWithId(mUidName));
        }

        if(TagExists(mDidName))
        {
            mDid = reader.Read<string>(TagWithId(mDidName));
        }

        if(TagExists(mFBIdName))
        {
            mFBid = reader.Read<string>(TagWithId(mFBIdName));
        }

        if(TagExists(mAdIdName))
        {
            mAdId = reader.Read<string>(TagWithId(mAdIdName));
        }

        if(TagExists(mDataIdName))
        {
            mDataId = reader.Read<string>(TagWithId(mDataIdName));
        }
        //]]

        //[[ for team management
        if(TagExists(mTeamIdName))
        {
            mTeamId = reader.Read<string>(TagWithId(mTeamIdName));
        }

        if(TagExists(mTeamNameName))
        {
            mTeamName = reader.Read<string>(TagWithId(mTeamNameName));
        }
        //]]

        if(TagExists(mNameName))
        {
            mName = reader.Read<string>(TagWithId(mNameName));
        }

        if(TagExists(mFacebookEmailName))
        {
            mFacebookEmail = reader.Read<string>(TagWithId(mFacebookEmailName));
        }

        if(TagExists(mFeedbackEmailName))
        {
            mFeedbackEmail = reader.Read<string>(TagWithId(mFeedbackEmailName));
        }

        if(TagExists(mIconName))
        {
            mIcon = reader.ReadList<byte>(TagWithId(mIconName));
        }

        if(TagExists(mActiveTimeName))
        {
            mActiveTime = reader.Read<string>(TagWithId(mActiveTimeName));
        }

        if(TagExists(mVersionName))
        {
            mVersion = reader.Read<string>(TagWithId(mVersionName));
        }

        if(TagExists(mSaleVersionName))
        {
            mSaleVersion = reader.Read<string>(TagWithId(mSaleVersionName));
        }

        if(TagExists(mThemeName))
        {
            mTheme = reader.Read<string>(TagWithId(mThemeName));
        }

        if(TagExists(mDoubleCoinName))
        {
            mDoubleCoin = reader.ReadList<int>(TagWithId(mDoubleCoinName));
        }

        if (TagExists(mRewardListName))
        {
            mRewardList = reader.ReadList<RewardList>(TagWithId(mRewardListName));
        }
        else
        {
            ResetRewardList();
        }
    }

    /// <summary>
    /// Writes every tag on each call, so a later Read finds them all; the list fields go through
    /// their accessors, which return the same objects.
    /// </summary>
    public override void Write(ES2Writer writer)
    {
        writer.Write<long>(Status, TagWithId(mStatusName));
        writer.Write<long>(Tutors, TagWithId(mTutorialName));
        writer.Write<int>(Unlocks, TagWithId(mSkinUnlockName));
        writer.Write<int>(Achievements, TagWithId(mAchievementName));
        writer.Write<bool>(TeamRewards, TagWithId(mTeamRewardName));
        writer.Write<long>(ThemeTrialTimer, TagWithId(mThemeTrialName));
        writer.Write<int>(Comics, TagWithId(mComicName));
        writer.Write<int>(MapRewardCollection, TagWithId(mMapRewardName));
        writer.Write<string>(ObtainedThemes, TagWithId(mObtainedThemeName));
        writer.Write<int>(ObtainedThemeIndex, TagWithId(mObtainedThemeIndexName));

        writer.Write<string>(mUid, TagWithId(mUidName));
        writer.Write<string>(mDid, TagWithId(mDidName));
        writer.Write<string>(mFBid, TagWithId(mFBIdName));
        writer.Write<string>(mAdId, TagWithId(mAdIdName));
        writer.Write<string>(mDataId, TagWithId(mDataIdName));

        writer.Write<string>(mTeamId, TagWithId(mTeamIdName));
        writer.Write<string>(mTeamName, TagWithId(mTeamNameName));

        writer.Write<string>(Name, TagWithId(mNameName));
        writer.Write<string>(mFacebookEmail, TagWithId(mFacebookEmailName));
        writer.Write<string>(mFeedbackEmail, TagWithId(mFeedbackEmailName));
        writer.Write<byte>(mIcon, TagWithId(mIconName));
        writer.Write<string>(mActiveTime, TagWithId(mActiveTimeName));
        writer.Write<string>(mVersion, TagWithId(mVersionName));
        writer.Write<string>(mSaleVersion, TagWithId(mSaleVersionName));
        writer.Write<string>(mTheme, TagWithId(mThemeName));
        writer.Write<int>(mDoubleCoin, TagWithId(mDoubleCoinName));
        writer.Write<string>(mFacebookLike, TagWithId(mFacebookLikeName));
        // The reward list is written even when empty, so after one save Read finds its tag and
        // does not reset it.
        writer.Write<RewardList>(mRewardList, TagWithId(mRewardListName));

        writer.Write<string>(mInstallsSources, TagWithId(mInstallsSourcesName));
        writer.Write<string>(mCampaign, TagWithId(mCampaignName));
    }

    protected override string GetFileName()
    {
        return SaveName;
    }

    /// <summary>
    /// Runs the base reset first, then clears every list that has a helper and rebuilds mStatus
    /// with defaults. mDoubleCoin, mFacebookLike, mInstallsSources, mCampaign and mIconUrl are not
    /// touched.
    /// </summary>
    public override void Reset()
    {
        base.Reset();

        ResetStatus();
        ResetTutors();
        ResetUnlocks();
        ResetAchievements();
        ResetTeamRewards();
        ResetThemeTrialTimer();
        ResetComics();
        ResetMapRewards();
        ResetThemes();
        ResetThemeIndex();
        ResetRewardList();

        mUid = string.Empty;
        mDid = string.Empty;
        mFBid = string.Empty;
        mAdId = string.Empty;
        mDataId = string.Empty;

        mTeamId = string.Empty;
        mTeamName = string.Empty;

        mName = string.Empty;
        mFacebookEmail = string.Empty;
        mFeedbackEmail = string.Empty;
        mIcon.Clear();
        mActiveTime = string.Empty;
        mVersion = "1.0";
        mSaleVersion = "1.0";
        mTheme = "Classic";
    }

    /// <summary>
    /// Clears first so that RefreshStatus rebuilds all Count slots from zero, with its ticket
    /// defaults; the indexed writes below need those slots to exist.
    /// </summary>
    protected void ResetStatus()
    {
        mStatus.Clear();
        RefreshStatus();

        mStatus[(int)StatusType.MainLevel] = 0;
        // UnlockWorld starts at -1 instead of the 0 RefreshStatus gave it.
        mStatus[(int)StatusType.UnlockWorld] = -1;

        // Seeds the regeneration clock and the reward day from UnbiasedTime; Day is the day of the
        // month, 1 to 31, not a running count.
        mStatus[(int)StatusType.UpdateTicks] = UnbiasedTime.Instance.Now().Ticks;
        mStatus[(int)StatusType.CurrentDay] = UnbiasedTime.Instance.Now().Day;

        mStatus[(int)StatusType.MusicToggle] = 1;    //music on by default
        mStatus[(int)StatusType.SoundToggle] = 1;    //sound on by default
        mStatus[(int)StatusType.NotificationToggle] = 1;    //notification on by default
    }

    /// <summary>
    /// Appends slots from the current length up to Count and gives only the new ones their
    /// defaults; existing values are never changed. Example: a saved list of 100 entries gets slots
    /// 100 to 179, with ChristmasTicket (100) at 2, ChristmasAdTicket (103) at 1, SunflowerTicket
    /// (143) at 3, ChickTicket (147) at 5, ChickTicket2 (165) at 3, LastPackSaleId (168) at -1 and
    /// the rest at 0.
    /// </summary>
    private void RefreshStatus()
    {
        if(mStatus.Count < (int)StatusType.Count)
        {
            for(int i = mStatus.Count; i < (int)StatusType.Count; i++)
            {
                // After Add, index i is the last element, so the assignments below overwrite the 0
                // just added.
                mStatus.Add(0);

                if (i == (int)StatusType.ChristmasTicket)
                {
                    mStatus[i] = 2;
                }
                if (i == (int)StatusType.ChristmasAdTicket)
                {
                    mStatus[i] = 1;
                }
                if (i == (int)StatusType.SunflowerTicket)
                {
                    mStatus[i] = 3;
                }
                if (i == (int)StatusType.ChickTicket)
                {
                    mStatus[i] = 5;
                }
                if (i == (int)StatusType.ChickTicket2)
                {
                    mStatus[i] = 3;
                }
                if (i == (int)StatusType.LastPackSaleId)
                {
                    mStatus[i] = -1;
                }
            }
        }
    }

    /// <summary>
    /// Each helper below clears its list in place, keeping the same object that accessors may
    /// already have handed out; Read calls one when its tag is missing, and Reset calls them all.
    /// </summary>
    protected void ResetTutors()
    {
        mTutors.Clear();
    }

    protected void ResetUnlocks()
    {
        mUnlock.Clear();
    }

    protected void ResetAchievements()
    {
        mAchievement.Clear();
    }

    protected void ResetTeamRewards()
    {
        mTeamReward.Clear();
    }

    protected void ResetThemeTrialTimer()
    {
        mThemeTrialTimer.Clear();
    }

    protected void ResetComics()
    {
        mComic.Clear();
    }

    protected void ResetMapRewards()
    {
        mMapRewardCollection.Clear();
    }

    protected void ResetThemes()
    {
        mObtainedThemes.Clear();
    }

    protected void ResetThemeIndex()
    {
        mObtainedThemeIndex.Clear();
    }

    protected void ResetRewardList()
    {
        mRewardList.Clear();
    }

    #region Accessor
    
    /// <summary>
    /// Each getter returns the field itself, so callers edit the live data and the next Write saves
    /// their changes; index Status with (int)StatusType.
    /// </summary>
    public List<long> Status { get { return mStatus; } }
    public List<long> Tutors { get { return mTutors; } }
    public List<int> Achievements { get { return mAchievement; } }
    public List<bool> TeamRewards { get { return mTeamReward; } }
    public List<long> ThemeTrialTimer { get { return mThemeTrialTimer; } }
    public List<int> DoubleCoin { get { return mDoubleCoin; } }
    public List<int> Comics { get { return mComic; } }
    public List<int> Unlocks { get { return mUnlock; } }
    public List<int> MapRewardCollection { get { return mMapRewardCollection; } }
    public List<string> ObtainedThemes { get { return mObtainedThemes; } }
    public List<int> ObtainedThemeIndex { get { return mObtainedThemeIndex; } }
    public HashSet<string> FaceBookLike { get { return mFacebookLike; } }

    public string InstallsSources 
    { 
        get 
        { 
            return mInstallsSources; 
        } 
        set
        {
            mInstallsSources = value;
        }
    }

    public string Campaign
    {
        get
        {
            return mCampaign;
        }
        set
        {
            mCampaign = value;
        }
    }

    /// <summary>
    /// Uid and the ids below are loaded when their tags exist, always written, and emptied by
    /// Reset.
    /// </summary>
    public string Uid 
    {
        get 
        {
            return mUid; 
        }
        set
        {
            mUid = value;
        }
    }
    
    public string Did 
    { 
        get 
        { 
            return mDid; 
        } 
        set
        {
            mDid = value;
        }
    }

    //[[ these three shouldn't be here, but since
    //we have launched our game, this is our lucky fix
    //without doing anything with the game architecture.
    public string FBid 
    {
        get
        {
            return mFBid;
        }
        set
        {
            mFBid = value;
        }
    }

    public string AdId
    {
        get
        {
            return mAdId;
        }
        set
        {
            mAdId = value;
        }
    }

    public string DataId
    {
        get
        {
            return mDataId;
        }
        set
        {
            mDataId = value;
        }
    }
    //]]

    public string TeamId
    {
        get
        {
            return mTeamId;
        }
        set
        {
            mTeamId = value;
        }
    }

    public string TeamName
    {
        get
        {
            return mTeamName;
        }
        set
        {
            mTeamName = value;
        }
    }

    /// <summary>
    /// IconUrl is neither read nor written, so its value lasts only as long as this object; Reset
    /// leaves it as well.
    /// </summary>
    public string IconUrl
    {
        get
        {
            return mIconUrl;
        }
        set
        {
            mIconUrl = value;
        }
    }

    /// <summary>
    /// The setter replaces the list object, and Write saves whichever list is current.
    /// </summary>
    public List<byte> Icon
    {
        get
        {
            return mIcon;
        }
        set
        {
            mIcon = value;
        }
    }

    /// <summary>
    /// Write saves through this getter, so it sees any value set here.
    /// </summary>
    public string Name 
    { 
        get { return mName; }
        set 
        {
            mName = value;
        }
    }

    public string FacebookEmail
    {
        get { return mFacebookEmail; }
        set
        {
            mFacebookEmail = value;
        }
    }

    public string FeedbackEmail
    {
        get { return mFeedbackEmail; }
        set
        {
            mFeedbackEmail = value;
        }
    }
    
    /// <summary>
    /// Replacing the list here also changes what ResetRewardList later clears, since that helper
    /// clears whatever list mRewardList holds.
    /// </summary>
    public List<RewardList> RewardList
    {
        get
        {
            return mRewardList;
        }
        set
        {
            mRewardList = value;
        }
    }

    public string ActiveTime
    {
        get
        {
            return mActiveTime;
        }
        set
        {
            mActiveTime = value;
        }
    }

    /// <summary>
    /// Reset returns this to "1.0"; Read replaces it only when a saved version exists.
    /// </summary>
    public string Version
    {
        get
        {
            return mVersion;
        }
        set
        {
            mVersion = value;
        }
    }

    public string SaleVersion
    {
        get
        {
            return mSaleVersion;
        }
        set
        {
            mSaleVersion = value;
        }
    }

    /// <summary>
    /// Reset returns this to "Classic".
    /// </summary>
    public string Theme
    {
        get
        {
            return mTheme;
        }
        set
        {
            mTheme = value;
        }
    }

    #endregion
}
#endregion
