/*
 * Shows one friend row in the return-stamina list: SetFriend hides the row unless stamina can be
 * returned to that friend, the name comes from friend info and is refreshed on SetFriendInfoEvent
 * while enabled, and tapping toggles a check mark that is reported to GameMailMain.
 */
using UnityEngine;
using PelviRio;
using UnityEngine.UI;

public class UIMailRequestItem : MonoBehaviourEx
{ 
    public Image img;
    public Transform nameText;
    public GameObject checkPic;
    private string udid;

    void OnEnable()
    {
        CitrusEventManager.instance.AddListener<SetFriendInfoEvent>(SetFriendInfo);
    }
    void OnDisable()
    {
        // Disabling clears the check mark, so a row shown again starts unselected.
        checkPic.SetActive(false);
        CitrusEventManager.instance.RemoveListener<SetFriendInfoEvent>(SetFriendInfo);
    }

    public void SetFriend(string id)
    {
        udid = id;
        if (UserSocialManager.Instance.SocialSave.CouldReturnStamina(udid))
        {
            gameObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
        }
        SetFriendInfo(null);
    }

    public void SetFriendInfo(SetFriendInfoEvent e)
    {
        FriendInfo info = UserSocialManager.Instance.GetFriendInfo(udid, true);
        if (info == null) return;

        UIUtility.SetText(nameText, info.Name);
    }

    public void OnSelcetedItem()
    {
        if (checkPic.activeInHierarchy)
        { 
            checkPic.SetActive(false);
        }
        else
        { 
            checkPic.SetActive(true);
        }
        // Reports the check mark's state after the toggle.
        GameMailMain.Instance.ChangeSelectFriend(udid,checkPic.activeInHierarchy);
    }
}
