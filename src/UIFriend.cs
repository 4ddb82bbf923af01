/*
 * Fills one leaderboard row with a score, a rank badge, and the friend's icon and name.
 */
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.UI;

public class UIFriend : MonoBehaviourEx {

	public Image img;
	public Text nameText;
	public Text gameScore;
	public Transform aRank;
	public Transform bRank;

	public List<Sprite> rankPics;

	// Use this for initialization
	void Start () {
	
	}
	private void SetFriendInfo(FriendInfo friend){
		// A null friend leaves the icon and name unchanged.
		if (friend != null) {
			img.sprite=UIUtilityManager.GetUserSprite(friend.Icon);
			nameText.text=friend.Name;
		}
	}

	public void SetFriend (string id,FriendInfo friend,string scoreNum,int rank)
	{

		gameScore.text=scoreNum;

		// Ranks from 1 to rankPics.Count use a picture; for example, with 3 pictures rank 2 uses
		// rankPics[1]. Higher ranks below 30 show the number, and 30 or above show "UnRanked".
		bool isHighRank = rank <= rankPics.Count;
		aRank.gameObject.SetActive (isHighRank);
		bRank.gameObject.SetActive (!isHighRank);

		if (isHighRank) {
			UIUtility.SetImage(aRank, rankPics[rank-1]);
		}else if(rank < 30){
			UIUtility.SetText(bRank, rank.ToString());
		}else{
			UIUtility.SetText(bRank, "UnRanked");
		}
		SetFriendInfo (friend);

	}


}
