using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using PelviRio;
using Facebook.Unity;

/// <summary>
/// The game's client of its own server and of Facebook: login, player data upload and download,
/// friends, rankings, requests and feedback. It also owns the in-app purchase controller.
/// </summary>
public class NetworkHost : Singleton<NetworkHost>
{
    public UnityIAPController iapController;

    /// <summary>
    /// Receipt id of the purchase in progress; empty when none is.
    /// </summary>
    public string currentReceiptID = string.Empty;

    /// <summary>
    /// Requests still waiting for an answer.
    /// </summary>
    public int currentProcesses = 0;

    /// <summary>
    /// Hearts accepted from friends that have not arrived yet.
    /// </summary>
    public int pendingReceiveStaminaCount = 0;

    /// <summary>
    /// The sunflower ranking as last fetched, best first, and when it was fetched.
    /// </summary>
    public List<RankUser> rankUsers = new List<RankUser>();
    public DateTime lastRankTimer = DateTime.MinValue;

    /// <summary>
    /// The player's own place in the sunflower ranking; -1 when not ranked.
    /// </summary>
    public int MyRank = -1;

    /// <summary>
    /// Commands marked as due; the server loop sends them.
    /// </summary>
    private HashSet<CmdType> mNeedCallCmds = new HashSet<CmdType>();

    private Texture2D mSelfImageTexture = null;
    private bool mFinishLogIn = false;
    private bool mHaveFetchedData = false;
    private bool mHaveRemoteData = false;

    /// <summary>
    /// Starts the store with the game's products and the Facebook SDK.
    /// </summary>
    public void Init()
    {
        iapController = new UnityIAPController();
        FB.Init(OnFBInitComplete);
    }

    void OnFBInitComplete()
    {
        FB.ActivateApp();
    }

    #region Commands

    public void StartNeedCallCmd(CmdType cmd)
    {
        mNeedCallCmds.Add(cmd);
    }

    public void EndNeedCallCmd(CmdType cmd)
    {
        mNeedCallCmds.Remove(cmd);
    }

    public void UploadData()
    {
        throw new NotImplementedException();
    }

    public void UploadAllUserData(bool bImmediately = true)
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// True once the player data has been fetched from the server after login.
    /// </summary>
    public bool HaveFetchedData()
    {
        return mHaveFetchedData;
    }

    /// <summary>
    /// True when the fetched server data differs from the local data and one has to be chosen.
    /// </summary>
    public bool HaveRemoteData()
    {
        return mHaveRemoteData;
    }

    public void AutoChooseData()
    {
        throw new NotImplementedException();
    }

    public void PurchaseItem(string itemId, string receipt, Dictionary<string, string> tokens)
    {
        throw new NotImplementedException();
    }

    public IEnumerator crFeedback(string message)
    {
        throw new NotImplementedException();
    }

    public IEnumerator crUpdateTeamInfo()
    {
        throw new NotImplementedException();
    }

    #endregion

    #region Facebook

    public void LoginWithFB(FacebookLogInPlace place, int param = -1)
    {
        throw new NotImplementedException();
    }

    public bool HaveFinishLogIn()
    {
        return mFinishLogIn;
    }

    public void GetSelfInformation()
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// The player's Facebook picture once GetSelfInformation has loaded it, else null.
    /// </summary>
    public Texture2D GetSelfImageTexture()
    {
        return mSelfImageTexture;
    }

    /// <summary>
    /// Downloads the picture at url into the image.
    /// </summary>
    public IEnumerator UpdateImage(string url, Image image, bool bCache = true)
    {
        throw new NotImplementedException();
    }

    public void FacebookRequestStamina(List<string> facebookIds)
    {
        throw new NotImplementedException();
    }

    public void FacebookRequestUnlock(List<string> facebookIds, int world)
    {
        throw new NotImplementedException();
    }

    public void FacebookGrantStamina(List<string> facebookIds)
    {
        throw new NotImplementedException();
    }

    public void FacebookGrantUnlock(List<string> facebookIds, string worldId)
    {
        throw new NotImplementedException();
    }

    public void ConfirmRequestStamina(string udid)
    {
        throw new NotImplementedException();
    }

    public void InviteFriends(List<string> facebookIds)
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Deletes a request from the mailbox; bReceiveStamina also takes the heart it carries.
    /// </summary>
    public void DeleteMessage(string requestId, bool bReceiveStamina = false)
    {
        throw new NotImplementedException();
    }

    public void TryToPostFeed()
    {
        throw new NotImplementedException();
    }

    public void PostFeed()
    {
        throw new NotImplementedException();
    }

    #endregion

    #region Friends and rankings

    public void FetchFriends(List<string> ids)
    {
        throw new NotImplementedException();
    }

    public void FetchFriendsScore(int levelId, List<string> friendIds)
    {
        throw new NotImplementedException();
    }

    public void FetchRank(int levelId)
    {
        throw new NotImplementedException();
    }

    public IEnumerator crTryToGetSunFlowerScore()
    {
        throw new NotImplementedException();
    }

    #endregion
}
