/*
 * Lists Facebook friends as selectable rows and sends one of four requests to the checked ones:
 * ask for stamina, ask to unlock a world, invite, or send stamina. UpdateWithMode sets the mode
 * and layout. RefreshGrid, run at Start and on each CommonPopupShow, fills the grid from the
 * social save, so the mode should be set before the popup is shown. When a logged-in player has no
 * current friends, RefreshGrid switches the panel to an invite layout; SendRequest then just
 * closes, and PostClose reopens the view in Invite mode.
 */
using UnityEngine;
using System.Collections.Generic;

using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using PelviRio;
using Facebook.Unity;

public class UIFriendHelpView : UIMoveAnimationView
{
    public enum FriendHelpMode
    {
        AskForStamina,
        AskForUnlockWorld,
        Invite,
        SendStamina
    };
    /// <summary>
    /// Chosen by UpdateWithMode; RefreshGrid and SendRequest both branch on it.
    /// </summary>
    private FriendHelpMode helpMode;
    /// <summary>
    /// Passed to the unlock request as worldIndex + 2.
    /// </summary>
    private int worldIndex;

    public GameObject currentFriendPrefab;
    public GameObject grid;
    public GameObject checkAllMark;
    public GameObject selectAll;
    public Text title;
    public Text warningText;
    public GameObject topInvite;
    public GameObject topAsk;
    public GameObject topSend;
    public GameObject refillGroup;
    public GameObject unlockGroup;
    public GameObject inviteGroup;

    /// <summary>
    /// Only RefreshGrid sets this, when there are no friends to ask, and UpdateWithMode clears it;
    /// while it is true the send button closes the view instead of sending.
    /// </summary>
    private bool bChangeSendToInvite;
    /// <summary>
    /// Set by SendRequest in the switched layout so PostClose knows to reopen the view in Invite
    /// mode.
    /// </summary>
    private bool bShowPostInvite;

    void Start()
    {
        RefreshGrid();
    }

    void Update()
    {

    }

    /// <summary>
    /// Listeners exist only while the view is enabled, so a hidden view ignores close and logout
    /// events.
    /// </summary>
    void OnEnable()
    {
        CitrusEventManager.instance.AddListener<HelpViewCloseEvent>(OnHelpViewCloseEvent);
        CitrusEventManager.instance.AddListener<FacebookLogOutEvent>(OnFacebookLogOutEvent);
    }

    void OnDisable()
    {
        CitrusEventManager.instance.RemoveListener<HelpViewCloseEvent>(OnHelpViewCloseEvent);
        CitrusEventManager.instance.RemoveListener<FacebookLogOutEvent>(OnFacebookLogOutEvent);
    }

    void OnFacebookLogOutEvent(FacebookLogOutEvent e)
    {
        // Hides the rows but keeps them for reuse by the next RefreshGrid.
        var childCount = grid.transform.childCount;
        for (int i = 0; i < childCount; i++) {
            grid.transform.GetChild (i).gameObject.SetActive (false);
        }
    }

    void OnHelpViewCloseEvent(HelpViewCloseEvent e)
    {
        Close();
    }

    public override void CommonPopupShow(bool bNoFade = false, Callback onClosed = null)
    {
        // The grid is rebuilt before the base show so the rows match the current mode and saved
        // lists when the popup appears.
        RefreshGrid();
        base.CommonPopupShow(bNoFade, onClosed);
    }

    public override void Close()
    {
        CommonPopupClose();
    }

    public void UpdateWithMode(FriendHelpMode mode, int index = 0)
    {
        helpMode = mode;
        worldIndex = index;

        if(helpMode == FriendHelpMode.AskForStamina)
        {
            title.text = I2.Loc.ScriptLocalization.Get("Ask_Friend_Des_1");
        } else if(helpMode == FriendHelpMode.AskForUnlockWorld) {
            title.text = I2.Loc.ScriptLocalization.Get("Invite_Friend_unlockDes");
        } else if (helpMode == FriendHelpMode.Invite) {
            title.text = I2.Loc.ScriptLocalization.Get("Invite_Friend_Des");
        } else if (helpMode == FriendHelpMode.SendStamina) {
            title.text = I2.Loc.ScriptLocalization.Get("Send_Stamina_Des");
        }
        topInvite.SetActive(helpMode == FriendHelpMode.Invite);
        // The ask header is shared by both ask modes.
        topAsk.SetActive(helpMode != FriendHelpMode.Invite && helpMode != FriendHelpMode.SendStamina);
        topSend.SetActive(helpMode == FriendHelpMode.SendStamina);
        title.gameObject.SetActive(true);
        selectAll.SetActive(true);
        warningText.gameObject.SetActive(false);
        // Both flags reset here so an earlier switch to inviting does not carry into the new mode.
        bChangeSendToInvite = false;
        bShowPostInvite = false;
        refillGroup.SetActive(helpMode == FriendHelpMode.AskForStamina);
        // The unlock group is shown both for unlocking a world and for sending stamina.
        unlockGroup.SetActive(helpMode == FriendHelpMode.AskForUnlockWorld || helpMode == FriendHelpMode.SendStamina);
        inviteGroup.SetActive(helpMode == FriendHelpMode.Invite);
        checkAllMark.SetActive(true);
    }

    public void RefreshGrid()
    {
        List<object> friendList = new List<object>();
        // Invite mode lists pending friends; every other mode lists current friends.
        if (helpMode == FriendHelpMode.Invite)
        {
            friendList.AddRange(UserSocialManager.Instance.SocialSave.PendingFriendList);
        }
        else
        {
            friendList.AddRange(UserSocialManager.Instance.SocialSave.CurrentFriendList);
            // The panel switches to inviting only when the player is logged in and has zero
            // current friends.
            if(FB.IsLoggedIn && friendList.Count <= 0)
            {
                bChangeSendToInvite = true;
            }
        }

        // Rows are reused by index. With 3 existing rows and 5 friends, rows 0 to 2 are
        // reactivated and 2 new ones are instantiated. With 5 rows and 3 friends, the loop below
        // hides rows 3 and 4.
        int childCount = grid.transform.childCount;
        for (int i = 0; i < friendList.Count; i++)
        {
            UICurrentFriend currentFriend;
            if (i < childCount) {
                grid.transform.GetChild (i).gameObject.SetActive (true);
                currentFriend = grid.transform.GetChild (i).GetComponent<UICurrentFriend> ();
            } else {
                GameObject gobj = GameObject.Instantiate (currentFriendPrefab);
                gobj.transform.SetParent (grid.transform, false);
                currentFriend = gobj.GetComponent<UICurrentFriend> ();
            }

            // Each entry is read as a dictionary with name, id and picture.data.url; a missing key
            // makes the indexer throw KeyNotFoundException.
            Dictionary<string, object> aFriend = friendList[i] as Dictionary<string, object>;
            string name = aFriend["name"] as string;
            Dictionary<string, object> picture = aFriend["picture"] as Dictionary<string, object>;
            Dictionary<string, object> data = picture["data"] as Dictionary<string, object>;
            string id = aFriend["id"] as string;

            currentFriend.UpdateInformation(name, data["url"] as string, id);
        }
        for (int i = friendList.Count; i < childCount; i++)
        {
            grid.transform.GetChild(i).gameObject.SetActive(false);
        }

        // Overrides the group layout from UpdateWithMode, showing the invite group and the warning
        // in place of the title and the select-all control.
        if (bChangeSendToInvite) {
            refillGroup.SetActive (false);
            unlockGroup.SetActive (false);
            inviteGroup.SetActive (true);
            warningText.gameObject.SetActive (true);
            title.gameObject.SetActive (false);
            selectAll.SetActive (false);
        }
    }

    public void ToggleCheckAll()
    {
        // Flips the master check mark, then copies its new state to each visible row; rows hidden
        // by RefreshGrid are skipped.
        if(checkAllMark.activeInHierarchy)
        {
            checkAllMark.SetActive(false);
        } else {
            checkAllMark.SetActive(true);
        }

        UICurrentFriend[] toCurrentFriend = grid.GetComponentsInChildren<UICurrentFriend>();
        foreach(UICurrentFriend currentFriend in toCurrentFriend) {
            if(!currentFriend.gameObject.activeInHierarchy) {
                continue;
            }
            currentFriend.checkMark.gameObject.SetActive(checkAllMark.activeInHierarchy);
        }
    }

    public void SendRequest()
    {
        // In the switched layout nothing is sent; closing with bShowPostInvite set makes PostClose
        // open the Invite view.
        if (bChangeSendToInvite) {
            bShowPostInvite = true;
            Close ();
            return;
        }

        List<string> facebookids = new List<string>();

        UICurrentFriend[] toCurrentFriend = grid.GetComponentsInChildren<UICurrentFriend>();
        // Collects the Facebook ids of visible, checked rows and drops null or empty ids.
        foreach(UICurrentFriend currentFriend in toCurrentFriend) {
            if(!currentFriend.gameObject.activeInHierarchy) {
                continue;
            }
            if(currentFriend.checkMark.gameObject.activeInHierarchy) {
                string id = currentFriend.GetFriendFacebookID();
                if(!string.IsNullOrEmpty(id)) {
                    facebookids.Add(id);
                }
            }
        }

        // With nothing selected, the view simply closes.
        if(facebookids.Count <= 0)
        {
            Close();
            return;
        }

        if(helpMode == FriendHelpMode.AskForStamina)
        {
            Singleton<NetworkHost>.Instance.FacebookRequestStamina(facebookids);

            // Asked ids are recorded in the social save and written out right after the request.
            UserSocialManager.Instance.SocialSave.RequestStaminaFacebookIds.AddRange (facebookids);
            UserSocialManager.Instance.SocialSave.Save ();

            Close();
        } else if(helpMode == FriendHelpMode.AskForUnlockWorld) {

            // The world index is offset by 2 for the request, so index 0 is sent as 2.
            Singleton<NetworkHost>.Instance.FacebookRequestUnlock(facebookids, worldIndex + 2);

            UserSocialManager.Instance.SocialSave.RequestUnlockFacebookIds.AddRange (facebookids);
            UserSocialManager.Instance.SocialSave.Save ();

            Close();
        }
        else if(helpMode == FriendHelpMode.SendStamina) {
            Singleton<NetworkHost>.Instance.FacebookGrantStamina(facebookids);
            Close();
        }
        else
        {
            // Invite mode sends without closing, so the view stays open.
            Singleton<NetworkHost>.Instance.InviteFriends(facebookids);
        }
    }

    public override void PostClose()
    {
        base.PostClose();
        if(bShowPostInvite) {
            // Input is blocked during the 0.2 s gap before the Invite view opens and unblocked
            // once it is shown.
            CitrusEventManager.instance.Raise(new BlockUserInput(true));
            UnityTimer.Start(UnityScene.GetCurrentScene(), 0.2f, () => {
                // The view is reopened through GameMain in the puzzle scene and through
                // GameMenuMain otherwise.
                if(UnityScene.GetCurrentScene().CurrentSceneType == UnityScene.SceneType.GamePuzzleMain) {
                    GameMain.Instance.ShowFriendHelpView(FriendHelpMode.Invite, 0);
                } else {
                    GameMenuMain.Instance.ShowFriendHelpView(FriendHelpMode.Invite, 0);
                }
                CitrusEventManager.instance.Raise(new BlockUserInput(false));
            });
        }
    }
}
