using System;
using System.Collections.Generic;
using PelviRio;

/// <summary>
/// Social data of the player: friends and their scores as fetched from the server, Facebook
/// requests, and the in-app purchases still waiting for verification.
/// The IAP dictionary, the asked Facebook ids and the hearts received and sent today are saved; the
/// friends, scores and requests are fetched again each session.
/// </summary>
public class UserSocial : UserData
{
    public static string SaveName = "UserSocial";

    /// <summary>
    /// Purchases keyed by receipt id. An entry stays until its purchase is granted or dropped, so
    /// an unfinished one is verified again on the next launch.
    /// </summary>
    public Dictionary<string, IAPData> VerityIAPDic = new Dictionary<string, IAPData>();

    /// <summary>
    /// Facebook ids asked for stamina and for unlocking a world, kept so the answers can be matched.
    /// </summary>
    public List<string> RequestStaminaFacebookIds = new List<string>();
    public List<string> RequestUnlockFacebookIds = new List<string>();

    /// <summary>
    /// Hearts received from friends today, checked against the daily limit.
    /// </summary>
    public int ReceiveStaminaCount = 0;

    /// <summary>
    /// Friends sent a heart today; each can be sent one a day.
    /// </summary>
    public List<string> SentStaminaIds = new List<string>();

    /// <summary>
    /// Server ids of the player's friends.
    /// </summary>
    public List<string> FriendIDs = new List<string>();

    /// <summary>
    /// Facebook requests and friend lists, each entry a Graph API dictionary (string to object).
    /// </summary>
    public List<object> RequestsList = new List<object>();
    public List<object> PendingFriendList = new List<object>();
    public List<object> CurrentFriendList = new List<object>();

    /// <summary>
    /// Friend infos keyed by server id; friend and world scores keyed by level id.
    /// </summary>
    protected Dictionary<string, FriendInfo> mFriendInfos = new Dictionary<string, FriendInfo>();
    protected Dictionary<string, List<FriendScore>> mFriendScores = new Dictionary<string, List<FriendScore>>();
    protected Dictionary<string, List<FriendScore>> mWorldScores = new Dictionary<string, List<FriendScore>>();

    protected string mVerityIAPName = "VerityIAP";
    protected string mRequestStaminaName = "RequestStaminaFacebookIds";
    protected string mRequestUnlockName = "RequestUnlockFacebookIds";
    protected string mReceiveStaminaName = "ReceiveStaminaCount";
    protected string mSentStaminaName = "SentStaminaIds";

    public UserSocial(int id)
        : base(id)
    {
    }

    public override void Read(ES2Reader reader)
    {
        // A missing tag keeps the value set by Reset, which runs before Load.
        if (TagExists(mVerityIAPName))
        {
            VerityIAPDic = reader.ReadDictionary<string, IAPData>(TagWithId(mVerityIAPName));
        }

        if (TagExists(mRequestStaminaName))
        {
            RequestStaminaFacebookIds = reader.ReadList<string>(TagWithId(mRequestStaminaName));
        }

        if (TagExists(mRequestUnlockName))
        {
            RequestUnlockFacebookIds = reader.ReadList<string>(TagWithId(mRequestUnlockName));
        }

        if (TagExists(mReceiveStaminaName))
        {
            ReceiveStaminaCount = reader.Read<int>(TagWithId(mReceiveStaminaName));
        }

        if (TagExists(mSentStaminaName))
        {
            SentStaminaIds = reader.ReadList<string>(TagWithId(mSentStaminaName));
        }
    }

    public override void Write(ES2Writer writer)
    {
        writer.Write(VerityIAPDic, TagWithId(mVerityIAPName));
        writer.Write<string>(RequestStaminaFacebookIds, TagWithId(mRequestStaminaName));
        writer.Write<string>(RequestUnlockFacebookIds, TagWithId(mRequestUnlockName));
        writer.Write(ReceiveStaminaCount, TagWithId(mReceiveStaminaName));
        writer.Write<string>(SentStaminaIds, TagWithId(mSentStaminaName));
    }

    protected override string GetFileName()
    {
        return SaveName;
    }

    public override void Reset()
    {
        base.Reset();

        VerityIAPDic.Clear();
        RequestStaminaFacebookIds.Clear();
        RequestUnlockFacebookIds.Clear();
        ReceiveStaminaCount = 0;
        SentStaminaIds.Clear();

        FriendIDs.Clear();
        RequestsList.Clear();
        PendingFriendList.Clear();
        CurrentFriendList.Clear();
        mFriendInfos.Clear();
        mFriendScores.Clear();
        mWorldScores.Clear();
    }

    public bool TrytoGetFriendInfo(string id, out FriendInfo info)
    {
        return mFriendInfos.TryGetValue(id, out info);
    }

    public bool TrytoGetFriendScores(string levelId, out List<FriendScore> scores)
    {
        return mFriendScores.TryGetValue(levelId, out scores);
    }

    public bool TrytoGetWorldScores(string levelId, out List<FriendScore> scores)
    {
        return mWorldScores.TryGetValue(levelId, out scores);
    }

    public void SetFriendInfo(FriendInfo info)
    {
        mFriendInfos[info.UDID] = info;
    }

    public void SetFriendScores(string levelId, List<FriendScore> scores)
    {
        mFriendScores[levelId] = scores;
    }

    public void SetWorldScores(string levelId, List<FriendScore> scores)
    {
        mWorldScores[levelId] = scores;
    }

    public bool CouldReturnStamina(string udid)
    {
        return !SentStaminaIds.Contains(udid);
    }

    /// <summary>
    /// A new day: the hearts received from friends count from zero again, and every friend can be
    /// sent a heart again.
    /// </summary>
    public void UpdatePerDay()
    {
        ReceiveStaminaCount = 0;
        SentStaminaIds.Clear();
        Save();
    }

    #region IAP

    /// <summary>
    /// Adds or replaces the purchase under its receipt and saves, so it survives a crash.
    /// </summary>
    public void SetIAPData(IAPData data)
    {
        VerityIAPDic[data.Receipt] = data;
        Save();
    }

    /// <summary>
    /// A receipt that is not in the dictionary (for example an empty one after a failed start) is
    /// ignored.
    /// </summary>
    public void SetIAPState(string receipt, IAPData.IAPState state)
    {
        IAPData data;
        if (receipt != null && VerityIAPDic.TryGetValue(receipt, out data))
        {
            data.State = state;
            Save();
        }
    }

    /// <summary>
    /// The receipt must be in the dictionary; a missing one throws KeyNotFoundException.
    /// </summary>
    public IAPData.IAPState GetIAPState(string receipt)
    {
        return VerityIAPDic[receipt].State;
    }

    /// <summary>
    /// True while the purchase is still to be granted: bought or being verified, the same states
    /// that keep an entry from being removed.
    /// </summary>
    public bool ReceiptWaiting(string receipt)
    {
        IAPData data;
        if (receipt == null || !VerityIAPDic.TryGetValue(receipt, out data))
        {
            return false;
        }
        return data.State == IAPData.IAPState.FinishPurchase || data.State == IAPData.IAPState.BeginVerify;
    }

    #endregion
}
