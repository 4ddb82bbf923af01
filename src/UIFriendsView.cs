/*
 * Shows two leaderboards for one level, friends and world, next to the player's own row.
 * Show(levelId) picks the level. On enable, the view fetches friend scores, world rank and friend
 * info at most once per 60 seconds. A coroutine then redraws both boards from the saved scores
 * every 3 seconds until the view is disabled. OnFriends and OnWorld switch between the boards.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using PelviRio;

public class UIFriendsView : UIMoveAnimationView
{
    public UIFriend player;

    public GameObject friendGroup;
    public GameObject worldGroup;
    public Transform friendBgGrid;
    public Transform friendRankGrid;
    public Transform worldBgGrid;
    public Transform worldRankGrid;

    public GameObject bgPrefab;
    public GameObject friendPrefab;

    /// <summary>
    /// Level whose scores are shown; changing it through Show forces a new fetch.
    /// </summary>
    private int mLevelId;

    /// <summary>
    /// Row limit for the world board.
    /// </summary>
    private const int MaxWorldRankNum = 30;

    private bool needRefreshFriendDatas = true;

    void Start()
    {
        // The player row uses the saved score for mLevelId and a fixed rank value of 100.
        FriendInfo friend = new FriendInfo();
        friend.UDID = UserStatusManager.Instance.GetCurrentUserId();
        friend.Name = UserStatusManager.Instance.GetName();
        friend.Icon = UserStatusManager.Instance.GetIcon();
        player.SetFriend(friend.UDID, friend, UserDataManager.Instance.LevelDataSave.GetLevelScores(mLevelId).ToString(), 100);
    }

    public void Show(int levelId)
    {
        if(mLevelId != levelId)
        {
            // A different level invalidates the fetched data, so OnEnable fetches again.
            ResetNeedRefreshFriendDatas();
        }
        mLevelId = levelId;
        // Start runs again so the player row shows the new level's score.
        Start();
        Show();
    }

    void OnEnable()
    {
        if(needRefreshFriendDatas) {
            needRefreshFriendDatas = false;
            Singleton<NetworkHost>.Instance.FetchFriendsScore(mLevelId, UserSocialManager.Instance.SocialSave.FriendIDs);
            Singleton<NetworkHost>.Instance.FetchRank(mLevelId);
            UserSocialManager.Instance.FetchAllFriendInfos();
            // Clears the throttle after 60 s; until then, re-enabling the view reuses the saved
            // data.
            Singleton<UnityTimer>.Instance.StartTimer(this, 60f, ResetNeedRefreshFriendDatas);
        }
        StartCoroutine(UpdateViews());
    }

    void OnDisable()
    {
        StopAllCoroutines();
    }

    void ResetNeedRefreshFriendDatas()
    {
        needRefreshFriendDatas = true;
    }

    IEnumerator UpdateViews()
    {
        RefreshFriendsView(UserSocialManager.Instance.SocialSave.FriendIDs.Count);
        RefreshWorldView(MaxWorldRankNum);
        // Each pass starts a fresh copy of itself after 3 s; StopAllCoroutines in OnDisable ends
        // the chain.
        yield return new WaitForSeconds(3.0f);

        StartCoroutine(UpdateViews());
    }

    public void RefreshFriendsView(int count)
    {
        RefreshFriendBgs(count);

        List<FriendScore> scores;
        // Nothing is drawn until scores for this level are in the social save.
        if(UserSocialManager.Instance.SocialSave.TrytoGetFriendScores(mLevelId.ToString(), out scores))
        {
            List<FriendInfo> friends = UserSocialManager.Instance.GetFriendsLevelRank(mLevelId, scores);
            for (int i = 0; i < friends.Count; i++)
            {
                // Drawing stops at count rows, so extra ranked friends are not drawn.
                if (i >= count)
                {
                    return;
                }
                RefreshRank(friendRankGrid, i, scores, friends[i]);
            }
        }
    }

    public void RefreshWorldView(int count)
    {
        RefreshWorldBgs(count);

        List<FriendScore> scores;
        if(UserSocialManager.Instance.SocialSave.TrytoGetWorldScores(mLevelId.ToString(), out scores))
        {
            List<FriendInfo> allFriends = UserSocialManager.Instance.GetLevelRank(mLevelId, scores);
            for(int i = 0; i < allFriends.Count; i++) {
                if(i >= count) {
                    return;
                }
                RefreshRank(worldRankGrid, i, scores, allFriends[i]);
            }
        }
    }

    void RefreshFriendBgs(int count)
    {
        RefreshBgs(friendBgGrid, count);
    }

    void RefreshWorldBgs(int count)
    {
        RefreshBgs(worldBgGrid, count);
    }

    void RefreshBgs(Transform grid, int count)
    {
        // Adds backgrounds until twice the child count reaches count, one background per two rows:
        // count 5 gives 3, since 0, 2 and 4 are under 5 and 6 is not.
        while(grid.childCount*2 < count) {
            GameObject gobj = GameObject.Instantiate(bgPrefab);
            gobj.transform.SetParent(grid, false);
        }
    }

    void RefreshRank(Transform grid, int idx, List<FriendScore> scores, FriendInfo friend)
    {
        // A row is filled only if a score with the same UDID exists; otherwise the row at idx is
        // left as it was.
        FriendScore score = scores.Find( (FriendScore s) => {
            return s.UDID == friend.UDID;
        } );
        if(score != null)
        {
            if(grid.childCount <= idx) {
                while(grid.childCount <= idx) {
                    GameObject gobj = GameObject.Instantiate(friendPrefab);
                    gobj.transform.SetParent(grid, false);
                    UIFriend uiFriend = gobj.GetComponent<UIFriend>();
                    uiFriend.SetFriend(score.UDID, friend, score.Score, (idx + 1));
                }
            } else {
                Transform row = grid.GetChild(idx);
                UIFriend uiFriend = row.GetComponent<UIFriend>();
                // The shown rank is the position plus one, so idx 0 reads 1.
                uiFriend.SetFriend(score.UDID, friend, score.Score, (idx + 1));
            }
        }
    }

    void ShowSubViews(int type)
    {
        // Type 0 shows friends, 1 shows the world board, and any other value hides both.
        friendGroup.SetActive(type == 0);
        worldGroup.SetActive((type == 1));
    }

    public void OnFriends()
    {
        int friendsCount = UserSocialManager.Instance.SocialSave.FriendIDs.Count;
        // Redraws only when the row count differs from the friend count.
        if(friendRankGrid.childCount != friendsCount)
        {
            RefreshFriendsView(friendsCount);
        }
        ShowSubViews(0);
    }

    public void OnWorld()
    {
        // The world board is drawn here only while it has no rows; after that the coroutine keeps
        // it current.
        if(worldRankGrid.childCount == 0)
        {
            RefreshWorldView(MaxWorldRankNum);
        }
        ShowSubViews(1);
    }
}
