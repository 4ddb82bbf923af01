/*
 * Popup that shows how many days the event has left. Its detail action marks the diamond status as
 * shopDetail and requests the diamond shop, and it closes itself when the diamond view raises its
 * post-close event.
 */
using UnityEngine;
using PelviRio;
using UnityEngine.UI;

public class UIDoubleCoinView : UIMoveAnimationView
{
	public Text timeLeft;
	
	// Use this for initialization
	void Start () 
	{
			timeLeft.text = GameLevelManager.Instance.EventLeftDays.ToString()+ " Days Left";
	}
	void OnEnable()
	{
		CitrusEventManager.instance.AddListener<DiamondViewPostCloseEvent>(OnDiamondViewPostCloseEvent);
	}

	void OnDisable()
	{
		CitrusEventManager.instance.RemoveListener<DiamondViewPostCloseEvent>(OnDiamondViewPostCloseEvent);
	}

	public void ShowDetail()
	{
        UserStatusManager.currentDiamondStatus = UserStatusManager.DiamondStatus.shopDetail;
		CitrusEventManager.instance.Raise(new ShowDiamondEvent(false));
	}

	private void OnDiamondViewPostCloseEvent(DiamondViewPostCloseEvent e)
	{
		Close();
	}
}
