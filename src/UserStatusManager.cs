/*
 * main management for user status flags
 * this is the static class over UserStatus (save system data):
 * every Get/Set pair reads or writes one UserStatus.StatusType slot,
 * and the identity fields (uid, facebook id, name, icon) of the current user.
 */

using System;
using System.Collections.Generic;
using UnityEngine;
using PelviRio;

public class UserStatusManager
{
    /// <summary>
    /// Where the diamond shop was opened from. Each entry point sets it before opening the shop,
    /// and the shop resets it to mainLevel when it closes.
    /// </summary>
    public enum DiamondStatus
    {
        mainLevel,
        buy_gems,
        store,
        shopDetail,
        refill_lives,
        buy_items,
        plus_five,
        lottory_buy,
        on_sale_banner,
        sunflower_buy_times,
        chick_buy_times,
    }

    /// <summary>
    /// Which view currently owns the weekly card offer; none when no view has claimed it.
    /// </summary>
    public enum WeeklyCardStatus
    {
        none,
        weekly_card_popup,
        shop,
    }

    private static UserStatusManager sSelf = null;

    /// <summary>
    /// True until the loading scene has run once in this session.
    /// </summary>
    public static bool bFirstTimeInLoading = true;
    public static DiamondStatus currentDiamondStatus = DiamondStatus.mainLevel;
    public static WeeklyCardStatus currentWeeklyStatus = WeeklyCardStatus.none;

    /// <summary>
    /// Save slot of the player. Nothing in the game switches users, so the first slot is always
    /// the current one.
    /// </summary>
    private int mCurrentUser = 0;

    private UserStatus Status;

    /// <summary>
    /// This is a lazy singleton bound to the current user at first access, with no thread safety.
    /// </summary>
    public static UserStatusManager Instance
    {
        get
        {
            if (sSelf == null)
            {
                sSelf = new UserStatusManager();
                sSelf.Init();
            }
            return sSelf;
        }
    }

    protected void Init()
    {
        Status = new UserStatus(GetCurrentUser());
    }

    //save all status changes to file
    public void SaveData()
    {
        Status.Save();
    }

    private long GetStatus(UserStatus.StatusType type)
    {
        return Status.Status[(int)type];
    }

    /// <summary>
    /// Saves soon after the value changes, as UserItemManager does, so a restart keeps it.
    /// </summary>
    private void SetStatus(UserStatus.StatusType type, long value)
    {
        Status.Status[(int)type] = value;
        Status.Save();
    }

    #region Current user

    public int GetCurrentUser()
    {
        return mCurrentUser;
    }

    public string GetCurrentUserId()
    {
        return Status.Uid;
    }

    public string GetCurrentUserFBId()
    {
        return Status.FBid;
    }

    public void SetCurrentUserFBId(string fbId)
    {
        Status.FBid = fbId;
        Status.Save();
    }

    public bool FBIdExsits()
    {
        return !string.IsNullOrEmpty(Status.FBid);
    }

    public void ResetDataId()
    {
        Status.DataId = string.Empty;
        Status.Save();
    }

    public string GetName()
    {
        return Status.Name;
    }

    public void SetName(string name)
    {
        Status.Name = name;
        Status.Save();
    }

    public List<byte> GetIcon()
    {
        return Status.Icon;
    }

    public string GetIconUrl()
    {
        return Status.IconUrl;
    }

    public string GetCampaign()
    {
        return Status.Campaign;
    }

    public void SetFeedbackEmail(string email)
    {
        Status.FeedbackEmail = email;
        Status.Save();
    }

    public string GetCurrentThemeType()
    {
        return Status.Theme;
    }

    public List<long> GetTutorials()
    {
        return Status.Tutors;
    }

    public List<RewardList> GetRewardList()
    {
        return Status.RewardList;
    }

    #endregion

    #region Status maintenance

    /// <summary>
    /// Gives each tutorial added since the save was written a progress of 0 (not done); the status
    /// flags were padded when the save was read.
    /// </summary>
    public void RefreshStatus()
    {
        while (Status.Tutors.Count < Enum.GetValues(typeof(GameTutorialManager.TutorialType)).Length)
        {
            Status.Tutors.Add(0);
        }
    }

    /// <summary>
    /// Counts the first start of each day: AccumulateLogin goes up by one, ConsecutiveLogin too when
    /// the last login day (kept in LastLoginTime) was yesterday, else it starts again at 1.
    /// </summary>
    public void CheckLogin()
    {
        DateTime today = UnbiasedTime.Instance.Now().Date;
        DateTime lastDay = new DateTime(GetStatus(UserStatus.StatusType.LastLoginTime));
        if (lastDay == today)
        {
            return;
        }

        SetStatus(UserStatus.StatusType.AccumulateLogin, GetAccumulateLogin() + 1);
        SetConsecutiveLogin(lastDay.AddDays(1) == today ? (int)GetStatus(UserStatus.StatusType.ConsecutiveLogin) + 1 : 1);
        SetStatus(UserStatus.StatusType.LastLoginTime, today.Ticks);
        SaveData();
    }

    /// <summary>
    /// The first check inside an event that began after the last one ended (LastEventTick holds
    /// the end of the event last seen) starts the player afresh in it: the sunflower and chick
    /// progress go back to zero.
    /// </summary>
    public void UpdateEvent(DateTime now)
    {
        if (!GameUtility.IsInEventTime(now) || GetStatus(UserStatus.StatusType.LastEventTick) > now.Ticks)
        {
            return;
        }
        SetStatus(UserStatus.StatusType.LastEventTick, now.Date.AddDays(GameUtility.GetEventLeftDays()).Ticks);
        SetStatus(UserStatus.StatusType.SunflowerProgress, 0);
        SetStatus(UserStatus.StatusType.SunflowerTotal, 0);
        SetChickProgress(0);
        SetChickStatus(0);
        SaveData();
    }

    /// <summary>
    /// Run on the first check of a new day: the counters that callers cap per day (feedback sends,
    /// rewarded ads of each kind, free claw draws) start again from zero, and the status is saved.
    /// </summary>
    public void UpdateStatusHistory()
    {
        SetStatus(UserStatus.StatusType.FeedbackTimesDaily, 0);
        SetStatus(UserStatus.StatusType.TotalPlusFiveAdSeen, 0);
        SetStatus(UserStatus.StatusType.AdCoinShopTime, 0);
        SetStatus(UserStatus.StatusType.AdFreeHammerTime, 0);
        SetStatus(UserStatus.StatusType.AdFreeStaminaTime, 0);
        SetStatus(UserStatus.StatusType.AdFreePackageTime, 0);
        SetStatus(UserStatus.StatusType.FreeClawMachineUsed, 0);
        SaveData();
    }

    /// <summary>
    /// Marks the time of the latest change to the player's data; the automatic upload only runs
    /// when this is recent.
    /// </summary>
    public void TryToSetUpdateTicks()
    {
        SetStatus(UserStatus.StatusType.UpdateTicks, UnbiasedTime.Instance.Now().Ticks);
    }

    public long GetUpdateTicks()
    {
        return GetStatus(UserStatus.StatusType.UpdateTicks);
    }

    /// <summary>
    /// CurrentDay holds the day of the month it was last updated on, as UserStatus.ResetStatus sets it.
    /// </summary>
    public bool IsANewDay()
    {
        return GetStatus(UserStatus.StatusType.CurrentDay) != UnbiasedTime.Instance.Now().Day;
    }

    public void UpdateCurrentDay()
    {
        SetStatus(UserStatus.StatusType.CurrentDay, UnbiasedTime.Instance.Now().Day);
    }

    /// <summary>
    /// Restarts a regeneration clock from now; it is called for the stamina clock, kept in UTC.
    /// </summary>
    public void ResetTicks(UserStatus.StatusType type)
    {
        SetStatus(type, UnbiasedTime.Instance.UtcNow().Ticks);
    }

    /// <summary>
    /// The item a regeneration clock refills, or -1 for a clock that refills none.
    /// </summary>
    public int GetItemIDByType(UserStatus.StatusType type)
    {
        return type == UserStatus.StatusType.StaminaTicksUTC ? UserItemManager.staminaId : -1;
    }

    #endregion

    #region Levels and worlds

    public int GetClearedLevel()
    {
        return (int)GetStatus(UserStatus.StatusType.MainLevel);
    }

    public void SetClearedLevel(int level)
    {
        SetStatus(UserStatus.StatusType.MainLevel, level);
        CitrusEventManager.instance.Raise(new UpdateLevelEvent());
    }

    public int GetUnlockWorld()
    {
        return (int)GetStatus(UserStatus.StatusType.UnlockWorld);
    }

    /// <summary>
    /// Ids of the map's gifts already collected (the live list: save after adding).
    /// </summary>
    public List<int> GetMapRewardCollection()
    {
        return Status.MapRewardCollection;
    }

    public int GetLastVisitedLevel()
    {
        return (int)GetStatus(UserStatus.StatusType.LastVisitedLevel);
    }

    public void SetLastVisitedLevel(int level)
    {
        SetStatus(UserStatus.StatusType.LastVisitedLevel, level);
    }

    public int GetLastBonusLevel()
    {
        return (int)GetStatus(UserStatus.StatusType.LastBonusLevel);
    }

    public void SetLastBonusLevel(int level)
    {
        SetStatus(UserStatus.StatusType.LastBonusLevel, level);
    }

    public int GetKitchenUnlockIndex()
    {
        return (int)GetStatus(UserStatus.StatusType.KitchenUnlockIndex);
    }

    public void SetTotalPlayCount(int count)
    {
        SetStatus(UserStatus.StatusType.TotalPlayCount, count);
    }

    public void SetTotalPlayCountBefore(int count)
    {
        SetStatus(UserStatus.StatusType.TotalPlayCountBefore, count);
    }

    public long GetLastPlayTick()
    {
        return GetStatus(UserStatus.StatusType.LastPlayTick);
    }

    public void SetLastPlayTick(long tick)
    {
        SetStatus(UserStatus.StatusType.LastPlayTick, tick);
    }

    public long GetLastUsedCharId()
    {
        return GetStatus(UserStatus.StatusType.LastUsedCharId);
    }

    public long GetABTestId()
    {
        return GetStatus(UserStatus.StatusType.ABTestId);
    }

    public void SetABTestId(long id)
    {
        SetStatus(UserStatus.StatusType.ABTestId, id);
    }

    #endregion

    #region Login

    public int GetAccumulateLogin()
    {
        return (int)GetStatus(UserStatus.StatusType.AccumulateLogin);
    }

    public void SetConsecutiveLogin(int days)
    {
        SetStatus(UserStatus.StatusType.ConsecutiveLogin, days);
    }

    public long GetLastDailyBonusDays()
    {
        return GetStatus(UserStatus.StatusType.LastDailyBonusDays);
    }

    public void SetLastDailyBonusDays(long days)
    {
        SetStatus(UserStatus.StatusType.LastDailyBonusDays, days);
    }

    public void SetLastLoginTick(long tick)
    {
        SetStatus(UserStatus.StatusType.LastLoginTick, tick);
    }

    public void SetClaimPackage3(int value)
    {
        SetStatus(UserStatus.StatusType.ClaimPackage3, value);
    }

    public void SetClaimPackage5(int value)
    {
        SetStatus(UserStatus.StatusType.ClaimPackage5, value);
    }

    public void SetClaimPackage7(int value)
    {
        SetStatus(UserStatus.StatusType.ClaimPackage7, value);
    }

    #endregion

    #region Stamina

    /// <summary>
    /// The stamina regeneration clock, kept in UTC ticks.
    /// </summary>
    public void SetStaminaTicks(long ticks)
    {
        SetStatus(UserStatus.StatusType.StaminaTicksUTC, ticks);
    }

    /// <summary>
    /// Adds a life (up to the limit) for each refill time, value 3 in minutes, passed since the
    /// clock, all at once; the clock then moves on by the lives added. Items and status are saved
    /// together so a restart cannot give a life twice.
    /// </summary>
    public void CheckUpdateStamina()
    {
        long ticks = GetStatus(UserStatus.StatusType.StaminaTicksUTC);
        long refill = GameValueManager.Instance.GetValue(3).Value * TimeSpan.TicksPerMinute;
        int missing = GameValueManager.Instance.GetValue((int)WaitMinEnum.StaminaMaxCount).Value - UserItemManager.Instance.GetCount(UserItemManager.staminaId);
        int owed = (int)Math.Min((UnbiasedTime.Instance.UtcNow().Ticks - ticks) / refill, missing);
        if (owed > 0)
        {
            SetStaminaTicks(ticks + owed * refill);
            UserItemManager.Instance.TryToAddStamina(owed);
            SaveData();
        }
    }

    public string GetNextStaminaTime()
    {
        return GetNextStaminaTime(GameValueManager.Instance.GetValue((int)WaitMinEnum.StaminaMaxCount).Value, GameValueManager.Instance.GetValue(3).Value);
    }

    /// <summary>
    /// The time left until the next life as mm:ss, 00:00 while a due life waits for the next
    /// check. Callers show it only below maxStamina, which the countdown itself does not need.
    /// </summary>
    public string GetNextStaminaTime(int maxStamina, int staminaRecover)
    {
        DateTime next = new DateTime(GetStatus(UserStatus.StatusType.StaminaTicksUTC)).AddMinutes(staminaRecover);
        TimeSpan left = next - UnbiasedTime.Instance.UtcNow();
        if (left < TimeSpan.Zero)
        {
            left = TimeSpan.Zero;
        }
        return string.Format("{0:00}:{1:00}", (int)left.TotalMinutes, left.Seconds);
    }

    /// <summary>
    /// The time (local ticks) at which unlimited stamina ends; 0 or a past time means none.
    /// </summary>
    public long GetUnlimitedStaminaTicks()
    {
        return GetStatus(UserStatus.StatusType.UnlimitedStaminaTicks);
    }

    public void SetUnlimitedStaminaTicks(long ticks)
    {
        SetStatus(UserStatus.StatusType.UnlimitedStaminaTicks, ticks);
    }

    public bool HaveUnlimitedStamina()
    {
        return GetUnlimitedStaminaTicks() > UnbiasedTime.Instance.Now().Ticks;
    }

    /// <summary>
    /// Adds the minutes to a running unlimited period, or starts one from now.
    /// </summary>
    public void AddUnlimited(double minutes)
    {
        DateTime now = UnbiasedTime.Instance.Now();
        DateTime end = HaveUnlimitedStamina() ? new DateTime(GetUnlimitedStaminaTicks()) : now;
        SetUnlimitedStaminaTicks(end.AddMinutes(minutes).Ticks);
    }

    /// <summary>
    /// The unlimited period granted by a diamond product marked Unlimited.
    /// </summary>
    public void AddUnlimited()
    {
        AddUnlimited(GameConstant.DiamondUnlimitedMinutes);
    }

    public long GetOutOfLifeTime()
    {
        return GetStatus(UserStatus.StatusType.OutOfLifeTime);
    }

    public void SetOutOfLifeTime(long times)
    {
        SetStatus(UserStatus.StatusType.OutOfLifeTime, times);
    }

    public long GetTotalStaminaPurchaseTime()
    {
        return GetStatus(UserStatus.StatusType.TotalStaminaPurchaseTime);
    }

    public void SetTotalStaminaPurchaseTime(long times)
    {
        SetStatus(UserStatus.StatusType.TotalStaminaPurchaseTime, times);
    }

    public long GetTotalStaminaIAPTime()
    {
        return GetStatus(UserStatus.StatusType.TotalStaminaIAPTime);
    }

    public void SetTotalStaminaIAPTime(long times)
    {
        SetStatus(UserStatus.StatusType.TotalStaminaIAPTime, times);
    }

    public long GetTotalHammerIAPTime()
    {
        return GetStatus(UserStatus.StatusType.TotalHammerIAPTime);
    }

    public void SetTotalHammerIAPTime(long times)
    {
        SetStatus(UserStatus.StatusType.TotalHammerIAPTime, times);
    }

    #endregion

    #region Fails

    public long GetTotalFailTime()
    {
        return GetStatus(UserStatus.StatusType.TotalFailTime);
    }

    public void SetTotalFailTime(long times)
    {
        SetStatus(UserStatus.StatusType.TotalFailTime, times);
    }

    /// <summary>
    /// Counts a lost level in today's fails.
    /// </summary>
    public void IncreaseFailTime()
    {
        SetStatus(UserStatus.StatusType.FailTimeToday, GetStatus(UserStatus.StatusType.FailTimeToday) + 1);
    }

    /// <summary>
    /// Adds moves bought when a level's moves ran out to the player's total.
    /// </summary>
    public void AddTotalPlusSteps(int steps)
    {
        SetStatus(UserStatus.StatusType.TotalPlusSteps, GetStatus(UserStatus.StatusType.TotalPlusSteps) + steps);
    }

    public long GetFailPackageTimer()
    {
        return GetStatus(UserStatus.StatusType.FailPackageTimer);
    }

    #endregion

    #region Settings

    public bool GetMusicToggle()
    {
        return GetStatus(UserStatus.StatusType.MusicToggle) != 0;
    }

    public void SetMusicToggle(int value)
    {
        SetStatus(UserStatus.StatusType.MusicToggle, value);
    }

    public bool GetSoundToggle()
    {
        return GetStatus(UserStatus.StatusType.SoundToggle) != 0;
    }

    public void SetSoundToggle(int value)
    {
        SetStatus(UserStatus.StatusType.SoundToggle, value);
    }

    public bool GetNotificationToggle()
    {
        return GetStatus(UserStatus.StatusType.NotificationToggle) != 0;
    }

    public void SetNotificationToggle(int value)
    {
        SetStatus(UserStatus.StatusType.NotificationToggle, value);
    }

    #endregion

    #region Feedback, rating and Facebook

    public int GetFeedback()
    {
        return (int)GetStatus(UserStatus.StatusType.FeedbackTimes);
    }

    public void SetFeedback(int times)
    {
        SetStatus(UserStatus.StatusType.FeedbackTimes, times);
    }

    public int GetFeedbackDaily()
    {
        return (int)GetStatus(UserStatus.StatusType.FeedbackTimesDaily);
    }

    public void SetFeedbackDaily(int times)
    {
        SetStatus(UserStatus.StatusType.FeedbackTimesDaily, times);
    }

    public long GetRatingTime()
    {
        return GetStatus(UserStatus.StatusType.RatingTime);
    }

    public void SetRatingTime(long value)
    {
        SetStatus(UserStatus.StatusType.RatingTime, value);
    }

    public long GetRatingReward()
    {
        return GetStatus(UserStatus.StatusType.RatingReward);
    }

    public void SetRatingReward(long reward)
    {
        SetStatus(UserStatus.StatusType.RatingReward, reward);
    }

    public long GetFacebookReward()
    {
        return GetStatus(UserStatus.StatusType.FacebookRewardReceived);
    }

    public void SetFacebookReward(long value)
    {
        SetStatus(UserStatus.StatusType.FacebookRewardReceived, value);
    }

    public long GetFacebookConnectTime()
    {
        return GetStatus(UserStatus.StatusType.FacebookConnectTime);
    }

    public void SetFacebookConnectTime(long value)
    {
        SetStatus(UserStatus.StatusType.FacebookConnectTime, value);
    }

    public long GetFBLikeReward()
    {
        return GetStatus(UserStatus.StatusType.FBLikeReward);
    }

    public void SetFBLikeReward(long reward)
    {
        SetStatus(UserStatus.StatusType.FBLikeReward, reward);
    }

    public void SetFBLikeTime(long value)
    {
        SetStatus(UserStatus.StatusType.FBLikeTime, value);
    }

    #endregion

    #region Ads

    public int GetPlusFiveAdCount()
    {
        return (int)GetStatus(UserStatus.StatusType.TotalPlusFiveAdSeen);
    }

    public void SetPlusFiveAdCount(int count)
    {
        SetStatus(UserStatus.StatusType.TotalPlusFiveAdSeen, count);
    }

    public long GetPlusFiveAdTicks()
    {
        return GetStatus(UserStatus.StatusType.PlusFiveAdTicks);
    }

    public void SetPlusFiveAdTicks(long ticks)
    {
        SetStatus(UserStatus.StatusType.PlusFiveAdTicks, ticks);
    }

    public int GetFreeSkinAdCount()
    {
        return (int)GetStatus(UserStatus.StatusType.TotalFreeSkinAdSeen);
    }

    public void SetFreeSkinAdCount(int count)
    {
        SetStatus(UserStatus.StatusType.TotalFreeSkinAdSeen, count);
    }

    public void SetFreeSkinAdTicks(long ticks)
    {
        SetStatus(UserStatus.StatusType.FreeSkinAdTicks, ticks);
    }

    public long GetAdCoinShopTime()
    {
        return GetStatus(UserStatus.StatusType.AdCoinShopTime);
    }

    public void SetAdCoinShopTime(long times)
    {
        SetStatus(UserStatus.StatusType.AdCoinShopTime, times);
    }

    public long GetAdCoinShopTick()
    {
        return GetStatus(UserStatus.StatusType.AdCoinShopTick);
    }

    public void SetAdCoinShopTick(long tick)
    {
        SetStatus(UserStatus.StatusType.AdCoinShopTick, tick);
    }

    public long GetAdFreeHammerTime()
    {
        return GetStatus(UserStatus.StatusType.AdFreeHammerTime);
    }

    public void SetAdFreeHammerTime(long times)
    {
        SetStatus(UserStatus.StatusType.AdFreeHammerTime, times);
    }

    public long GetAdFreeHammerTick()
    {
        return GetStatus(UserStatus.StatusType.AdFreeHammerTick);
    }

    public void SetAdFreeHammerTick(long tick)
    {
        SetStatus(UserStatus.StatusType.AdFreeHammerTick, tick);
    }

    public long GetAdFreeStaminaTime()
    {
        return GetStatus(UserStatus.StatusType.AdFreeStaminaTime);
    }

    public void SetAdFreeStaminaTime(long times)
    {
        SetStatus(UserStatus.StatusType.AdFreeStaminaTime, times);
    }

    public long GetAdFreeStaminaTick()
    {
        return GetStatus(UserStatus.StatusType.AdFreeStaminaTick);
    }

    public void SetAdFreeStaminaTick(long tick)
    {
        SetStatus(UserStatus.StatusType.AdFreeStaminaTick, tick);
    }

    public long GetAdFreePackageTime()
    {
        return GetStatus(UserStatus.StatusType.AdFreePackageTime);
    }

    public void SetAdFreePackageTime(long times)
    {
        SetStatus(UserStatus.StatusType.AdFreePackageTime, times);
    }

    public long GetAdFreePackageTick()
    {
        return GetStatus(UserStatus.StatusType.AdFreePackageTick);
    }

    public void SetAdFreePackageTick(long tick)
    {
        SetStatus(UserStatus.StatusType.AdFreePackageTick, tick);
    }

    #endregion

    #region Claw machine and skins

    public int GetFreeClawCount()
    {
        return (int)GetStatus(UserStatus.StatusType.FreeClawMachineUsed);
    }

    public void SetFreeClawCount(int count)
    {
        SetStatus(UserStatus.StatusType.FreeClawMachineUsed, count);
    }

    public long GetClawMachineTicks()
    {
        return GetStatus(UserStatus.StatusType.ClawMachineTicks);
    }

    public void SetClawMachineTicks(long ticks)
    {
        SetStatus(UserStatus.StatusType.ClawMachineTicks, ticks);
    }

    public void SetClawMachinePopup(int value)
    {
        SetStatus(UserStatus.StatusType.ClawMachinePopup, value);
    }

    public void SetUnfinishedClawRewardId(int id)
    {
        SetStatus(UserStatus.StatusType.UnfinishedClawRewardId, id);
    }

    public void SetDuplicateItemExchange(int value)
    {
        SetStatus(UserStatus.StatusType.DuplicateItemExchange, value);
    }

    public void SetDuplicateItemType(int type)
    {
        SetStatus(UserStatus.StatusType.DuplicateItemType, type);
    }

    public void SetHaveNewSkin(int value)
    {
        SetStatus(UserStatus.StatusType.HaveNewSkin, value);
    }

    #endregion

    #region Purchases

    public int GetIAPCount()
    {
        return (int)GetStatus(UserStatus.StatusType.TotalIAP);
    }

    public void SetIAPCount(int count)
    {
        SetStatus(UserStatus.StatusType.TotalIAP, count);
    }

    /// <summary>
    /// Total spent, in cents.
    /// </summary>
    public int GetIAPValue()
    {
        return (int)GetStatus(UserStatus.StatusType.TotalIAPValue);
    }

    public void SetIAPValue(int value)
    {
        SetStatus(UserStatus.StatusType.TotalIAPValue, value);
    }

    /// <summary>
    /// The most expensive single purchase, in cents.
    /// </summary>
    public int GetIAPMax()
    {
        return (int)GetStatus(UserStatus.StatusType.IAPMax);
    }

    public void SetIAPMax(int value)
    {
        SetStatus(UserStatus.StatusType.IAPMax, value);
    }

    public void SetLastIAPTick(long tick)
    {
        SetStatus(UserStatus.StatusType.LastIAPTick, tick);
    }

    public int GetFailPurchaseCount()
    {
        return (int)GetStatus(UserStatus.StatusType.PurchaseFailCount);
    }

    public void SetFailPurchaseCount(int count)
    {
        SetStatus(UserStatus.StatusType.PurchaseFailCount, count);
    }

    public void SetLastFailPurchaseCount(int count)
    {
        SetStatus(UserStatus.StatusType.LastPurchaseFailCount, count);
    }

    public int GetTotalCoins()
    {
        return (int)GetStatus(UserStatus.StatusType.TotalCoins);
    }

    public void SetTotalCoins(int count)
    {
        SetStatus(UserStatus.StatusType.TotalCoins, count);
    }

    public long GetDavinciPurchase()
    {
        return GetStatus(UserStatus.StatusType.PurchaseDavinci);
    }

    public void SetDavinciPurchase(long value)
    {
        SetStatus(UserStatus.StatusType.PurchaseDavinci, value);
    }

    public long GetHotDealPurchase()
    {
        return GetStatus(UserStatus.StatusType.PurchaseHotDeal);
    }

    public void SetHotDealPurchase(long value)
    {
        SetStatus(UserStatus.StatusType.PurchaseHotDeal, value);
    }

    public long GetNoAdsPurchase()
    {
        return GetStatus(UserStatus.StatusType.NoAdsPurchase);
    }

    public void SetNoAdsPurchase(long value)
    {
        SetStatus(UserStatus.StatusType.NoAdsPurchase, value);
    }

    public void SetNoAdsNonConsume(long value)
    {
        SetStatus(UserStatus.StatusType.NoAdsNonConsume, value);
    }

    /// <summary>
    /// Records that the double-coin offer of diamond product diamondIndex has been bought.
    /// </summary>
    public void PurchasedDoubleCoin(int diamondIndex)
    {
        Status.DoubleCoin.Add(diamondIndex);
        Status.Save();
    }

    #endregion

    #region Packs

    public void SetNextPack(int index)
    {
        SetStatus(UserStatus.StatusType.NextPack, index);
    }

    public void SetNextHotPack(int index)
    {
        SetStatus(UserStatus.StatusType.NextHotPack, index);
    }

    /// <summary>
    /// The hot pack to offer: the one after the last bought, the last pack once all were bought.
    /// </summary>
    public int FindNextValidPack()
    {
        return (int)Math.Min(GetStatus(UserStatus.StatusType.NextHotPack), UnityIAPController.HotPackItems.Count - 1);
    }

    public void SetStarterPackTime(long value)
    {
        SetStatus(UserStatus.StatusType.StarterPackTime, value);
    }

    public long GetHotPackTick()
    {
        return GetStatus(UserStatus.StatusType.HotPackTick);
    }

    public void SetHotPackTick(long tick)
    {
        SetStatus(UserStatus.StatusType.HotPackTick, tick);
    }

    /// <summary>
    /// The hot pack is offered until its deadline (none set yet: 0), and no more once bought (-1).
    /// </summary>
    public bool IsInHotPackTime()
    {
        long tick = GetHotPackTick();
        return tick == 0 || tick > UnbiasedTime.Instance.Now().Ticks;
    }

    public int GetLastPackSaleId()
    {
        return (int)GetStatus(UserStatus.StatusType.LastPackSaleId);
    }

    public void SetLastPackSaleId(int id)
    {
        SetStatus(UserStatus.StatusType.LastPackSaleId, id);
    }

    public long GetLastPackSaleTick()
    {
        return GetStatus(UserStatus.StatusType.LastPackSaleTick);
    }

    public void SetLastPackSaleTick(long tick)
    {
        SetStatus(UserStatus.StatusType.LastPackSaleTick, tick);
    }

    public long GetCountDownTick()
    {
        return GetStatus(UserStatus.StatusType.CountDownTick);
    }

    public void SetCountDownTick(long tick)
    {
        SetStatus(UserStatus.StatusType.CountDownTick, tick);
    }

    public int GetCountDownGift()
    {
        return (int)GetStatus(UserStatus.StatusType.CountDownGift);
    }

    public void SetCountDownGift(int gift)
    {
        SetStatus(UserStatus.StatusType.CountDownGift, gift);
    }

    #endregion

    #region Weekly card

    /// <summary>
    /// 1 for the renewable subscription card (card 1), otherwise the one-off card (card 2).
    /// </summary>
    public int GetWeeklyCardType()
    {
        return (int)GetStatus(UserStatus.StatusType.WeeklyCardType);
    }

    public long GetWeeklyCardTick1()
    {
        return GetStatus(UserStatus.StatusType.PurchaseWeeklyCardTick);
    }

    public void SetWeeklyCardTick1(long tick)
    {
        SetStatus(UserStatus.StatusType.PurchaseWeeklyCardTick, tick);
    }

    public long GetWeeklyCardStatus1()
    {
        return GetStatus(UserStatus.StatusType.WeeklyCardStatus);
    }

    public void SetWeeklyCardStatus1(long status)
    {
        SetStatus(UserStatus.StatusType.WeeklyCardStatus, status);
    }

    public long GetWeeklyCardTick2()
    {
        return GetStatus(UserStatus.StatusType.WeeklyCardTick2);
    }

    public void SetWeeklyCardTick2(long tick)
    {
        SetStatus(UserStatus.StatusType.WeeklyCardTick2, tick);
    }

    public long GetWeeklyCardStatus2()
    {
        return GetStatus(UserStatus.StatusType.WeeklyCardStatus2);
    }

    public void SetWeeklyCardStatus2(long status)
    {
        SetStatus(UserStatus.StatusType.WeeklyCardStatus2, status);
    }

    public void SetCardRenewStatus(long status)
    {
        SetStatus(UserStatus.StatusType.CardRenewStatus, status);
    }

    public long GetTotalWeekly()
    {
        return GetStatus(UserStatus.StatusType.TotalWeekly);
    }

    public void SetTotalWeekly(long count)
    {
        SetStatus(UserStatus.StatusType.TotalWeekly, count);
    }

    public int GetSubscriptionInstantBonusTime()
    {
        return (int)GetStatus(UserStatus.StatusType.SubscriptionInstantBonusTime);
    }

    public void SetSubscriptionInstantBonusTime(int times)
    {
        SetStatus(UserStatus.StatusType.SubscriptionInstantBonusTime, times);
    }

    /// <summary>
    /// Returns true when the subscription tick starts a new period that has to be reported.
    /// A new period also earns one instant bonus.
    /// </summary>
    public bool UpdateSubscriptionInfo(long tick)
    {
        if (tick <= GetStatus(UserStatus.StatusType.LastSubscriptionTick))
        {
            return false;
        }
        SetStatus(UserStatus.StatusType.LastSubscriptionTick, tick);
        SetSubscriptionInstantBonusTime(GetSubscriptionInstantBonusTime() + 1);
        return true;
    }

    #endregion

    #region Events

    public int GetChristmasTicket()
    {
        return (int)GetStatus(UserStatus.StatusType.ChristmasTicket);
    }

    public int GetSunflowerTicket()
    {
        return (int)GetStatus(UserStatus.StatusType.SunflowerTicket);
    }

    public void SetSunflowerTicket(int ticket)
    {
        SetStatus(UserStatus.StatusType.SunflowerTicket, ticket);
    }

    /// <summary>
    /// Adds count tickets, up to the full GameConstant.TicketLimit.
    /// </summary>
    public void TryAddSunflowerTicket(int count)
    {
        SetSunflowerTicket(Math.Min(GetSunflowerTicket() + count, GameConstant.TicketLimit));
    }

    public int GetSunflowerProgress()
    {
        return (int)GetStatus(UserStatus.StatusType.SunflowerProgress);
    }

    public int GetTotalSunflower()
    {
        return (int)GetStatus(UserStatus.StatusType.SunflowerTotal);
    }

    public int GetChickProgress()
    {
        return (int)GetStatus(UserStatus.StatusType.ChickProgress);
    }

    public void SetChickProgress(int progress)
    {
        SetStatus(UserStatus.StatusType.ChickProgress, progress);
    }

    public int GetChickTicket()
    {
        return (int)GetStatus(UserStatus.StatusType.ChickTicket);
    }

    public void SetChickTicket(int ticket)
    {
        SetStatus(UserStatus.StatusType.ChickTicket, ticket);
    }

    public long GetChickTick()
    {
        return GetStatus(UserStatus.StatusType.ChickTick);
    }

    public void SetChickTick(long tick)
    {
        SetStatus(UserStatus.StatusType.ChickTick, tick);
    }

    public void SetChickStatus(int status)
    {
        SetStatus(UserStatus.StatusType.ChickStatus, status);
    }

    /// <summary>
    /// Once the tickets have run out, eight hours after ChickTick (ticks from DateTime.MinValue,
    /// as the restore view counts them) they are full again, as after a purchase.
    /// </summary>
    public void CheckChickTicketRefresh()
    {
        if (GetChickTicket() <= 0 && new DateTime(GetChickTick()).AddHours(8) <= UnbiasedTime.Instance.Now())
        {
            SetChickTicket(GameConstant.TicketLimit);
            SetChickTick(0);
        }
    }

    #endregion
}
