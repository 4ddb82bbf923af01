/*
 * Drives one row of the social mail list. UpdateInformation reads a request dictionary and works
 * out which of four mail kinds it is. It stores the request, the sender and an optional world id,
 * shows the matching button group and writes the localized line with the sender's name.
 * OnConfirmBtn then acts on that kind: requests are deleted and answered with a grant, results are
 * deleted, and a received heart is taken only while under both the receive limit and the heart
 * cap. Unless the mail is kept, UpdateMailEvent is raised afterwards.
 */
using UnityEngine;
using PelviRio;
using System.Collections.Generic;
using I2.Loc;
using UnityEngine.UI;

public class UIMailItem : MonoBehaviourEx
{ 
    public Image typeImg;
    public Image img;
    public Text nameText;
    private string requestID;
    private object currentRequest;
    private string senderID;
    public List<GameObject> RequestGroups;
    private string udid;
    private int levelId;
    private MailType mailType;
    private bool done = false;
    private string worldId = string.Empty;

    void OnEnable()
    {

    }

    void OnDisable()
    {
    }

    public void SetMail(string id, MailType type, int level = 0)
    {
        // SetMail sets only the friend id, kind and level; requestID, senderID and currentRequest
        // stay as UpdateInformation last left them.
        udid = id;
        mailType = type;
        levelId = level;
        SetFriendInfo(null);
        ShowMailGroup(type);
    }

    public void SetFriendInfo(SetFriendInfoEvent e)
    {
        FriendInfo info = UserSocialManager.Instance.GetFriendInfo(udid, true);
        if (info == null) return;

        string message = string.Empty;
        switch (mailType)
        {
            case MailType.RequestStamina: message = string.Format(ScriptLocalization.Get("Email_Remain_Des_1"), info.Name); break;
            case MailType.RequestUnlockLevel: message = string.Format(ScriptLocalization.Get("Email_Remain_Des_3"), info.Name); break;
            case MailType.StaminaResult: message = string.Format(ScriptLocalization.Get("Email_Remain_Des_2"), info.Name); break;
            case MailType.UnlockResult: message = string.Format(ScriptLocalization.Get("Email_Remain_Des_4"), info.Name); break;
        }
    }

    void ShowMailGroup(MailType type)
    {
        // Group index by kind: 0 stamina request, 1 stamina result, 2 unlock request, 3 unlock
        // result; the list needs at least four entries.
        RequestGroups[0].SetActive((type == MailType.RequestStamina));
        RequestGroups[2].SetActive((type == MailType.RequestUnlockLevel));
        RequestGroups[1].SetActive((type == MailType.StaminaResult));
        RequestGroups[3].SetActive((type == MailType.UnlockResult));
    }

    public void OnIgnoreBtn()
    {
    }

    public void OnConfirmBtn()
    {
        bool bKeepMail = false;
        // The grant calls take a list, here holding just the sender set by UpdateInformation.
        List<string> l = new List<string>();
        l.Add(senderID);
        switch (mailType)
        {
            case MailType.RequestStamina:
                NetworkHost.Instance.DeleteMessage(requestID, false);
                NetworkHost.Instance.FacebookGrantStamina(l);
                UserSocialManager.Instance.SocialSave.RequestsList.Remove(currentRequest);
                break;
            case MailType.RequestUnlockLevel:
                NetworkHost.Instance.DeleteMessage(requestID, false);
                NetworkHost.Instance.FacebookGrantUnlock(l, worldId);
                UserSocialManager.Instance.SocialSave.RequestsList.Remove(currentRequest);
                break;
            case MailType.StaminaResult:
                // A received heart counts against a configured receive limit, and the heart total
                // also includes receives still pending on the network host.
                bool bAbleToReceive = UserSocialManager.Instance.SocialSave.ReceiveStaminaCount < GameValueManager.Instance.GetValue((int)GameValueManager.GameValue.facebook_receive_heart_limit).Value;
                int currentHeartCount = UserItemManager.Instance.GetCount((int)GameItemManager.ItemType.Heart) + NetworkHost.Instance.pendingReceiveStaminaCount;
				int fullHeartCount = GameValueManager.Instance.GetValue((int)GameValueManager.GameValue.player_max_heart).Value;
				// Sound by outcome with a cap of 5: 3 hearts gives 4, under the cap, so the earn
				// sound plays; 4 gives exactly 5, so the fill sound plays; 5 or more, or a reached
				// limit, plays the invalid sound.
				if(!bAbleToReceive)
				{
					GameSoundManager.Instance.PlaySFX(GameSoundManager.Instance.defaultButtonInvalidSoundName);
				}else if (currentHeartCount + 1 < fullHeartCount)
                {
                    GameSoundManager.Instance.PlaySFX(GameSoundManager.Instance.earnLifeSoundName);                  
                }
				else if(currentHeartCount + 1 == fullHeartCount)
                {
                    GameSoundManager.Instance.PlaySFX(GameSoundManager.Instance.fillLifeSoundName);
                }
				else
                {
                    GameSoundManager.Instance.PlaySFX(GameSoundManager.Instance.defaultButtonInvalidSoundName);
                }
				// Accepts only when one more heart fits under the cap and the limit is not
				// reached; the message is deleted with true, removed from the list, and the
				// receive count is raised and saved.
				if(currentHeartCount + 1 <= fullHeartCount && bAbleToReceive != false)
                {
                    NetworkHost.Instance.DeleteMessage(requestID, true);
                    UserSocialManager.Instance.SocialSave.RequestsList.Remove(currentRequest);
                    UserSocialManager.Instance.SocialSave.ReceiveStaminaCount++;
                    UserSocialManager.Instance.SocialSave.Save();
                }
                else if (!bAbleToReceive)
                {
                    // Rejected mails stay in the list: the limit message takes precedence over the
                    // heart-full one, and bKeepMail skips the UpdateMailEvent.
                    CitrusEventManager.instance.Raise(new ShowMessageEvent("Max_Notice"));
                    bKeepMail = true;
                }
                else
                {
                    CitrusEventManager.instance.Raise(new ShowMessageEvent("HeartFull_Notice"));
                    bKeepMail = true;
                }
                break;
            case MailType.UnlockResult:
                NetworkHost.Instance.DeleteMessage(requestID, false);
                UserSocialManager.Instance.SocialSave.RequestsList.Remove(currentRequest);
                break;
        }
        if(!bKeepMail)
			CitrusEventManager.instance.Raise(new UpdateMailEvent());      
    }

    public void OnReturnStamina()
    {
        NetworkHost.Instance.ConfirmRequestStamina(udid);
    }

    public void UpdateInformation(object request)
    {
        currentRequest = request;
        // request must be a Dictionary<string, object> with "id" and a "from" dictionary holding
        // "name" and "id"; "object" and "data" are optional.
        Dictionary<string, object> dict = request as Dictionary<string, object>;
        if (dict.ContainsKey("object"))
        {
            Dictionary<string, object> requestObject = dict["object"] as Dictionary<string, object>;
            string id = requestObject["id"] as string;
            string action_type = dict["action_type"] as string;
            // The object id together with action_type picks the kind: "askfor" gives the two
            // request kinds and "send" the two result kinds; any other pair, or no "object" key,
            // falls back to RequestStamina.
            if (id == "176965022769387" && action_type == "askfor")
            {
                mailType = MailType.RequestStamina;
            }
            else if (id == "1743495825970868" && action_type == "askfor")
            {
                mailType = MailType.RequestUnlockLevel;
            }
            else if (id == "176965022769387" && action_type == "send")
            {
                mailType = MailType.StaminaResult;
            }
            else if (id == "1743495825970868" && action_type == "send")
            {
                mailType = MailType.UnlockResult;
            }
            else
            {
                mailType = MailType.RequestStamina;
            }
        }
        else
        {
            mailType = MailType.RequestStamina;
        }
        requestID = dict["id"] as string;
        // worldId is only used when confirming an unlock request; it stays empty without a "data"
        // entry.
        if (dict.ContainsKey("data"))
            worldId = dict["data"] as string;
        else
            worldId = string.Empty;
        ShowMailGroup(mailType);
        Dictionary<string, object> sender = dict["from"] as Dictionary<string, object>;
        string name = sender["name"] as string;
        senderID = sender["id"] as string;
        // The label uses the same localization keys as SetFriendInfo, filled with the sender name
        // from the request.
        switch (mailType)
        {
            case MailType.RequestStamina: nameText.text = string.Format(ScriptLocalization.Get("Email_Remain_Des_1"), name); break;
            case MailType.RequestUnlockLevel: nameText.text = string.Format(ScriptLocalization.Get("Email_Remain_Des_3"), name); break;
            case MailType.StaminaResult: nameText.text = string.Format(ScriptLocalization.Get("Email_Remain_Des_2"), name); break;
            case MailType.UnlockResult: nameText.text = string.Format(ScriptLocalization.Get("Email_Remain_Des_4"), name); break;
        }
    }
    
}
