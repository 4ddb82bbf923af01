/*
 * Shows one pending friend invite with a name, a picture and a check mark that can be toggled, and
 * keeps the invite id for GetInviteID.
 */
using UnityEngine;
using UnityEngine.UI;
using PelviRio;

public class UIPendingFriend : MonoBehaviour {
	public Text name;
	public Image image;
	public Image checkMark;

	private string inviteID;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public string GetInviteID()
	{
		return inviteID;
	}

	public void ToggleCheckMark()
	{
		// The check uses activeInHierarchy, so when a parent is inactive the mark is always
		// switched on.
		if (checkMark.gameObject.activeInHierarchy)
		{
			checkMark.gameObject.SetActive(false);
		}
		else
		{
			checkMark.gameObject.SetActive(true);
		}
	}

	public void UpdateInformation(string friendName, string picture, string friendID)
	{
		name.text = friendName;

		// The picture is loaded by a coroutine started on the NetworkHost singleton rather than on
		// this row.
		Singleton<NetworkHost>.Instance.StartCoroutine(Singleton<NetworkHost>.Instance.UpdateImage(picture, image));

		inviteID = friendID;

	}
}
