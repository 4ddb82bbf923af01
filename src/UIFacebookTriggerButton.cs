/*
 * Grants the Facebook reward while the button is enabled: it sets the reward state to 2, adds the
 * configured diamond amount, refreshes resources, reports and uploads user data, then shows the
 * reward.
 */
using UnityEngine;
using PelviRio;

/// <summary>
/// Event with no payload; the button below listens for it.
/// </summary>
public class FacebookRewardAnimationEvent : CitrusGameEvent
{
}

public class UIFacebookTriggerButton : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	void OnEnable()
	{
		CitrusEventManager.instance.AddListener<FacebookRewardAnimationEvent>(OnFacebookRewardAnimationEvent);
	}
	
	void OnDisable()
	{
		CitrusEventManager.instance.RemoveListener<FacebookRewardAnimationEvent>(OnFacebookRewardAnimationEvent);
	}
	
	private void OnFacebookRewardAnimationEvent(FacebookRewardAnimationEvent e)
	{
		UserStatusManager.Instance.SetFacebookReward(2);
		int reward = GameValueManager.Instance.GetValue(50).Value;
		UserItemManager.Instance.AddItem(UserItemManager.diamondId, reward, AnalysisConstant.ETrigger.FaceBook.ToString());
		CitrusEventManager.instance.Raise<ResourceUpdateEvent>(new ResourceUpdateEvent());
		BIUtility.Instance.GetFacebookRewards(reward);
        Singleton<NetworkHost>.Instance.UploadAllUserData(false);
        CitrusEventManager.instance.Raise(new ShowRewardEvent(UserItemManager.diamondId, reward));
	}
}
