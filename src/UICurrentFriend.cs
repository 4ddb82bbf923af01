using PelviRio;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One Facebook friend row of the friend help view, with a check mark for picking the friend.
/// </summary>
public class UICurrentFriend : MonoBehaviour
{
    public Text nameText;
    public Image picture;

    /// <summary>
    /// Shown while the friend is picked.
    /// </summary>
    public Image checkMark;

    string friendFacebookId;

    /// <summary>
    /// Shows the friend's name and the picture at url; id is the friend's Facebook id.
    /// </summary>
    public void UpdateInformation(string name, string url, string id)
    {
        nameText.text = name;
        friendFacebookId = id;
        // Rows start picked, as the view's check-all mark does.
        checkMark.gameObject.SetActive(true);
        Singleton<NetworkHost>.Instance.StartCoroutine(Singleton<NetworkHost>.Instance.UpdateImage(url, picture));
    }

    /// <summary>
    /// A tap on the row picks the friend or leaves the friend out.
    /// </summary>
    public void ToggleCheck()
    {
        checkMark.gameObject.SetActive(!checkMark.gameObject.activeSelf);
    }

    public string GetFriendFacebookID()
    {
        return friendFacebookId;
    }
}
