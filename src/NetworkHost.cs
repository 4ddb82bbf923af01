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

    /// <summary>
    /// Sends the player's record, when the player has an account (a Facebook id) on the server.
    /// </summary>
    public void UploadData()
    {
        if (UserStatusManager.Instance.FBIdExsits())
        {
            Send("upload", PlayerData());
        }
    }

    /// <summary>
    /// Marks the upload as due for the server loop, or sends it at once.
    /// </summary>
    public void UploadAllUserData(bool bImmediately = true)
    {
        if (bImmediately)
        {
            GameUpdateMain.Instance.UploadDatasImmediately();
        }
        else
        {
            StartNeedCallCmd(CmdType.UploadData);
        }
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

    /// <summary>
    /// Keeps the server's progress and stars when they are further than this device's, then
    /// uploads what is kept.
    /// </summary>
    public void AutoChooseData()
    {
        if (Convert.ToInt32(mRemoteData["progress"]) > UserStatusManager.Instance.GetClearedLevel())
        {
            UserStatusManager.Instance.SetClearedLevel(Convert.ToInt32(mRemoteData["progress"]));
            UserDataManager.Instance.LevelDataSave.SetLevelStarNums(mRemoteData["stars"] as List<object>);
            UserDataManager.Instance.SaveData();
        }
        mHaveRemoteData = false;
        UploadAllUserData(false);
    }

    /// <summary>
    /// Has the server verify a purchase still waiting; a verified one is granted.
    /// </summary>
    public void PurchaseItem(string itemId, string receipt, Dictionary<string, string> tokens)
    {
        Dictionary<string, object> body = new Dictionary<string, object>();
        body["item"] = itemId;
        body["receipt"] = receipt;
        body["tokens"] = tokens;
        Send("purchase", body, delegate (object answer)
        {
            bool bVerified = true.Equals(answer);
            if (bVerified)
            {
                UserSocialManager.Instance.ReceiveIAP_Pack(receipt, tokens, true);
            }
            UserSocialManager.Instance.SocialSave.SetIAPState(receipt, bVerified ? IAPData.IAPState.Verified : IAPData.IAPState.Failed);
        });
    }

    public IEnumerator crFeedback(string message)
    {
        Dictionary<string, object> body = new Dictionary<string, object>();
        body["message"] = message;
        yield return StartCoroutine(crSend("feedback", body));
    }

    /// <summary>
    /// After a level the player's record goes to the server at once, and the team panel is
    /// refreshed from it; without an account there is no team.
    /// </summary>
    public IEnumerator crUpdateTeamInfo()
    {
        if (UserStatusManager.Instance.FBIdExsits())
        {
            yield return StartCoroutine(crSend("upload", PlayerData()));
            CitrusEventManager.instance.Raise(new UpdateTeamPanelEvent());
        }
    }

    #endregion

    #region Facebook

    /// <summary>
    /// A completed login makes the Facebook id the player's account, raises FacebookLogInEvent,
    /// and finishes once the player's record is fetched; the first one raises the connect reward,
    /// and place goes on with what the login was for. A cancelled or failed login changes nothing
    /// and says so.
    /// </summary>
    public void LoginWithFB(FacebookLogInPlace place, int param = -1)
    {
        List<string> permissions = new List<string>();
        permissions.Add("public_profile");
        permissions.Add("user_friends");
        FB.LogInWithReadPermissions(permissions, delegate (ILoginResult result)
        {
            if (!FacebookUtility.ResultValid(result))
            {
                GameDebug.Log("Facebook login " + (result.Cancelled ? "cancelled" : "failed: " + result.Error));
                CitrusEventManager.instance.Raise(new ShowMessageEvent("Facebook_Login_Failed"));
                return;
            }
            UserStatusManager.Instance.SetCurrentUserFBId(result.AccessToken.UserId);
            UserStatusManager.Instance.SaveData();
            mFinishLogIn = false;
            mHaveFetchedData = false;
            Send("download", new Dictionary<string, object>(), delegate (object answer)
            {
                OnUserData(answer);
                mFinishLogIn = true;
            });
            CitrusEventManager.instance.Raise(new FacebookLogInEvent());
            if (UserStatusManager.Instance.GetFacebookReward() == 0)
            {
                UserStatusManager.Instance.SetFacebookReward(1);
                CitrusEventManager.instance.Raise(new FacebookRewardAnimationEvent());
            }
            if (place == FacebookLogInPlace.AskForStamina)
            {
                CitrusEventManager.instance.Raise(new ShowAskForStaminaEvent());
            }
        });
    }

    public bool HaveFinishLogIn()
    {
        return mFinishLogIn;
    }

    /// <summary>
    /// Loads the player's Facebook picture; UpdateSelfImageEvent tells when it is there.
    /// </summary>
    public void GetSelfInformation()
    {
        FB.API("/me/picture?type=square&redirect=false", HttpMethod.GET, delegate (IGraphResult result)
        {
            if (FacebookUtility.ResultValid(result))
            {
                StartCoroutine(crSelfImage((result.ResultDictionary["data"] as Dictionary<string, object>)["url"] as string));
            }
            else
            {
                GameDebug.Log("Facebook picture not loaded: " + result.Error);
            }
        });
    }

    IEnumerator crSelfImage(string url)
    {
        WWW www = new WWW(url);
        yield return www;
        if (string.IsNullOrEmpty(www.error))
        {
            mSelfImageTexture = www.texture;
            CitrusEventManager.instance.Raise(new UpdateSelfImageEvent());
        }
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
        Texture2D texture;
        if (!mImages.TryGetValue(url, out texture))
        {
            WWW www = new WWW(url);
            yield return www;
            if (!string.IsNullOrEmpty(www.error))
            {
                yield break;
            }
            texture = www.texture;
            if (bCache)
            {
                mImages[url] = texture;
            }
        }
        image.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        image.gameObject.SetActive(true);
    }

    public void FacebookRequestStamina(List<string> facebookIds)
    {
        SendRequest(facebookIds, "askfor", StaminaObjectId, string.Empty);
    }

    public void FacebookRequestUnlock(List<string> facebookIds, int world)
    {
        SendRequest(facebookIds, "askfor", UnlockObjectId, world.ToString());
    }

    /// <summary>
    /// Sends a heart to each friend; a friend is sent one a day (UserSocial.CouldReturnStamina).
    /// </summary>
    public void FacebookGrantStamina(List<string> facebookIds)
    {
        SendRequest(facebookIds, "send", StaminaObjectId, string.Empty);
        UserSocialManager.Instance.SocialSave.SentStaminaIds.AddRange(facebookIds);
        UserSocialManager.Instance.SocialSave.Save();
    }

    public void FacebookGrantUnlock(List<string> facebookIds, string worldId)
    {
        SendRequest(facebookIds, "send", UnlockObjectId, worldId);
    }

    /// <summary>
    /// Sends a heart back to the friend udid.
    /// </summary>
    public void ConfirmRequestStamina(string udid)
    {
        List<string> ids = new List<string>();
        ids.Add(udid);
        FacebookGrantStamina(ids);
    }

    /// <summary>
    /// Invites the friends to the game with a Facebook app request.
    /// </summary>
    public void InviteFriends(List<string> facebookIds)
    {
        FB.AppRequest("Come and play", facebookIds, null, null, null, string.Empty, string.Empty, delegate (IAppRequestResult result)
        {
            GameDebug.Log(FacebookUtility.ResultValid(result) ? "Friends invited" : "Invite not sent: " + result.Error);
        });
    }

    /// <summary>
    /// Deletes a request from the mailbox; bReceiveStamina also takes the heart it carries.
    /// </summary>
    public void DeleteMessage(string requestId, bool bReceiveStamina = false)
    {
        if (bReceiveStamina)
        {
            ++pendingReceiveStaminaCount;
        }
        Dictionary<string, object> body = new Dictionary<string, object>();
        body["request"] = requestId;
        Send("delete", body, delegate (object answer)
        {
            if (bReceiveStamina)
            {
                --pendingReceiveStaminaCount;
                UserItemManager.Instance.AddItem((int)GameItemManager.ItemType.Heart, 1);
                CitrusEventManager.instance.Raise(new ResourceUpdateEvent());
            }
        });
    }

    /// <summary>
    /// Posts the feed when logged in to Facebook, else logs in first.
    /// </summary>
    public void TryToPostFeed()
    {
        if (FB.IsLoggedIn)
        {
            PostFeed();
        }
        else
        {
            LoginWithFB(FacebookLogInPlace.None);
        }
    }

    public void PostFeed()
    {
        FB.ShareLink(new Uri("https://www.facebook.com/examplegamepage"), "Come and play", string.Empty, null, delegate (IShareResult result)
        {
            GameDebug.Log(FacebookUtility.ResultValid(result) ? "Feed posted" : "Feed not posted: " + result.Error);
        });
    }

    #endregion

    #region Friends and rankings

    public void FetchFriends(List<string> ids)
    {
        Dictionary<string, object> body = new Dictionary<string, object>();
        body["ids"] = ids;
        Send("players", body, delegate (object answer)
        {
            List<FriendInfo> friends = new List<FriendInfo>();
            foreach (Dictionary<string, object> player in (List<object>)answer)
            {
                FriendInfo info = ToFriendInfo(player);
                UserSocialManager.Instance.SocialSave.SetFriendInfo(info);
                friends.Add(info);
            }
            UserSocialManager.Instance.SetWaitingFriendInfoIds(friends);
        });
    }

    public void FetchFriendsScore(int levelId, List<string> friendIds)
    {
        Dictionary<string, object> body = new Dictionary<string, object>();
        body["level"] = levelId;
        body["ids"] = friendIds;
        Send("scores", body, delegate (object answer)
        {
            UserSocialManager.Instance.SocialSave.SetFriendScores(levelId.ToString(), ToScores(answer));
        });
    }

    /// <summary>
    /// The world ranking of the level: the best 30 scores.
    /// </summary>
    public void FetchRank(int levelId)
    {
        Dictionary<string, object> body = new Dictionary<string, object>();
        body["level"] = levelId;
        Send("scores", body, delegate (object answer)
        {
            UserSocialManager.Instance.SocialSave.SetWorldScores(levelId.ToString(), ToScores(answer));
        });
    }

    /// <summary>
    /// The sunflower ranking: the best 10 and the player's own place; the event view redraws
    /// from it.
    /// </summary>
    public IEnumerator crTryToGetSunFlowerScore()
    {
        Dictionary<string, object> ranking = null;
        yield return StartCoroutine(crSend("sunflower", new Dictionary<string, object>(), delegate (object answer)
        {
            ranking = answer as Dictionary<string, object>;
        }));
        rankUsers.Clear();
        foreach (Dictionary<string, object> user in (List<object>)ranking["users"])
        {
            RankUser rankUser = new RankUser();
            rankUser.facebookId = user["id"] as string;
            rankUser.facebookName = user["name"] as string;
            rankUser.facebookIcon = user["picture"] as string;
            rankUser.sunflowerScore = Convert.ToInt32(user["sunflower"]);
            rankUsers.Add(rankUser);
        }
        MyRank = Convert.ToInt32(ranking["rank"]);
        lastRankTimer = UnbiasedTime.Instance.Now();
        CitrusEventManager.instance.Raise(new RefreshRankGridEvent(false));
    }

    #endregion

    #region Server

    /// <summary>
    /// The player's record on the server, as last fetched.
    /// </summary>
    private Dictionary<string, object> mRemoteData = null;

    /// <summary>
    /// Downloaded pictures by URL.
    /// </summary>
    private Dictionary<string, Texture2D> mImages = new Dictionary<string, Texture2D>();

    /// <summary>
    /// Object ids of the requests for a heart and for unlocking a world, as UIMailItem reads them.
    /// </summary>
    private const string StaminaObjectId = "176965022769387";
    private const string UnlockObjectId = "1743495825970868";

    /// <summary>
    /// Seconds between two passes of the server loop.
    /// </summary>
    private const float ServerLoopTime = 10f;

    void Start()
    {
        StartCoroutine(crServerLoop());
    }

    /// <summary>
    /// Each pass sends the upload if it is due, fetches the player's record once there is an
    /// account, the friends and the mailbox, and the infos of players the views have asked for.
    /// </summary>
    IEnumerator crServerLoop()
    {
        while (true)
        {
            if (mNeedCallCmds.Contains(CmdType.UploadData))
            {
                UploadData();
                EndNeedCallCmd(CmdType.UploadData);
            }
            if (!mHaveFetchedData && UserStatusManager.Instance.FBIdExsits())
            {
                Send("download", new Dictionary<string, object>(), OnUserData);
            }
            Send("friends", new Dictionary<string, object>(), OnFriends);
            Send("mail", new Dictionary<string, object>(), OnMail);
            UserSocialManager.Instance.FetchWaitingFriendInfos();
            yield return new WaitForSeconds(ServerLoopTime);
        }
    }

    /// <summary>
    /// Sends a command to the game server as the player, whose account is the Facebook id, and
    /// hands the decoded answer to onAnswer.
    /// </summary>
    void Send(string command, Dictionary<string, object> body, Callback<object> onAnswer = null)
    {
        body["id"] = UserStatusManager.Instance.GetCurrentUserFBId();
        GameServer.Request(command, MiniJSON.Json.Serialize(body), delegate (string answer)
        {
            if (onAnswer != null)
            {
                onAnswer(MiniJSON.Json.Deserialize(answer));
            }
        });
    }

    IEnumerator crSend(string command, Dictionary<string, object> body, Callback<object> onAnswer = null)
    {
        bool bAnswered = false;
        Send(command, body, delegate (object answer)
        {
            if (onAnswer != null)
            {
                onAnswer(answer);
            }
            bAnswered = true;
        });
        while (!bAnswered)
        {
            yield return null;
        }
    }

    /// <summary>
    /// The record the server keeps of the player, which friends and rankings are made of.
    /// </summary>
    Dictionary<string, object> PlayerData()
    {
        Dictionary<string, object> data = new Dictionary<string, object>();
        data["name"] = UserStatusManager.Instance.GetName();
        data["picture"] = UserStatusManager.Instance.GetIconUrl();
        data["progress"] = UserStatusManager.Instance.GetClearedLevel();
        data["stars"] = UserDataManager.Instance.LevelDataSave.GetLevelStarNums();
        data["scores"] = UserDataManager.Instance.LevelDataSave.GetLevelScoreList();
        data["sunflower"] = UserStatusManager.Instance.GetTotalSunflower();
        return data;
    }

    static FriendInfo ToFriendInfo(Dictionary<string, object> player)
    {
        FriendInfo info = new FriendInfo();
        info.UDID = player["id"] as string;
        info.Name = player["name"] as string;
        info.Progress = Convert.ToInt32(player["progress"]);
        foreach (object stars in (List<object>)player["stars"])
        {
            info.TotalStar += Convert.ToInt32(stars);
        }
        return info;
    }

    static List<FriendScore> ToScores(object answer)
    {
        List<FriendScore> scores = new List<FriendScore>();
        foreach (Dictionary<string, object> entry in (List<object>)answer)
        {
            FriendScore score = new FriendScore();
            score.UDID = entry["id"] as string;
            score.Name = entry["name"] as string;
            score.Score = entry["score"].ToString();
            score.Image = entry["picture"] as string;
            scores.Add(score);
        }
        return scores;
    }

    void OnUserData(object answer)
    {
        mRemoteData = answer as Dictionary<string, object>;
        mHaveRemoteData = mRemoteData != null && Convert.ToInt32(mRemoteData["progress"]) != UserStatusManager.Instance.GetClearedLevel();
        mHaveFetchedData = true;
    }

    /// <summary>
    /// The server's friends become the friend ids, their infos and the friend list the help view
    /// reads, in the shape of Facebook's friend list.
    /// </summary>
    void OnFriends(object answer)
    {
        UserSocial social = UserSocialManager.Instance.SocialSave;
        social.FriendIDs.Clear();
        social.CurrentFriendList.Clear();
        foreach (Dictionary<string, object> player in (List<object>)answer)
        {
            FriendInfo info = ToFriendInfo(player);
            social.SetFriendInfo(info);
            social.FriendIDs.Add(info.UDID);

            Dictionary<string, object> data = new Dictionary<string, object>();
            data["url"] = player["picture"];
            Dictionary<string, object> picture = new Dictionary<string, object>();
            picture["data"] = data;
            Dictionary<string, object> friend = new Dictionary<string, object>();
            friend["id"] = info.UDID;
            friend["name"] = info.Name;
            friend["picture"] = picture;
            social.CurrentFriendList.Add(friend);
        }
    }

    /// <summary>
    /// Requests not in the mailbox yet are added to it; those handled here were deleted on the
    /// server already.
    /// </summary>
    void OnMail(object answer)
    {
        List<object> requests = UserSocialManager.Instance.SocialSave.RequestsList;
        bool bNewMail = false;
        foreach (Dictionary<string, object> mail in (List<object>)answer)
        {
            if (!requests.Exists((object r) => mail["id"].Equals((r as Dictionary<string, object>)["id"])))
            {
                requests.Add(mail);
                bNewMail = true;
            }
        }
        if (bNewMail)
        {
            CitrusEventManager.instance.Raise(new UpdateMailEvent());
        }
    }

    /// <summary>
    /// A request to friends, as Facebook's app requests carry it: askfor or send, the object (a
    /// heart or a world's unlock) and its data.
    /// </summary>
    void SendRequest(List<string> facebookIds, string actionType, string objectId, string data)
    {
        Dictionary<string, object> target = new Dictionary<string, object>();
        target["id"] = objectId;
        Dictionary<string, object> request = new Dictionary<string, object>();
        request["to"] = facebookIds;
        request["action_type"] = actionType;
        request["object"] = target;
        request["data"] = data;
        Send("request", request);
    }

    #endregion
}
