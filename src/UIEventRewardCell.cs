/*
 * Cell for one event reward tier that shows whether the player's total sunflowers reach the tier's
 * threshold, which of four reward icons applies, the count text and a progress bar.
 */
using UnityEngine;
using PelviRio;
using System.Collections.Generic;
using UnityEngine.UI;

public class UIEventRewardCell : MonoBehaviour 
{

    public GameObject finishGroup, unfinishGroup;
    public List<GameObject> finishRewards;
    public List<GameObject> unfinishRewards;
    public Text finishRewardCount, unfinishRewardCount;
    public Image progress;
    public Text progressText;
    private GameDataEvent eventData;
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
        // Refreshes on each enable; until Setup assigns data, Refresh returns without changing
        // anything.
        Refresh();
    }

    public void Setup(int index)
    {
        eventData = GameEventManager.Instance.GetEventData(index);
        Refresh();
    }

    private void Refresh()
    {
        if (eventData == null)
        {
            return;
        }
        int flower = UserStatusManager.Instance.GetTotalSunflower();
        bool finish = eventData.Flower <= flower;
        finishGroup.SetActive(finish);
        unfinishGroup.SetActive(!finish);
        // Only the first reward entry and its count are shown.
        int rewardId = eventData.Reward[0];
        int rewardCount = eventData.Count[0];
        int index = UserItemManager.ChangeRewardIdToIndex(rewardId);//转化为index
        // Only the icon slot equal to index is shown, so an index outside 0 to 3 hides all four.
        for (int i = 0; i < 4; i++)
        {
            finishRewards[i].SetActive(i == index);
            unfinishRewards[i].SetActive(i == index);
        }
        string countText;
        // Index 3 shows the count as hours (24 becomes "24h"); other indices show a multiplier
        // ("x24").
        if (index == 3)
        {
            countText = rewardCount + "h";
        }
        else
        {
            countText = "x" + rewardCount;
        }
        finishRewardCount.text = countText;
        unfinishRewardCount.text = countText;
        // Fill is capped at 1, e.g. 150 of 100 flowers fills fully while the text reads 150/100.
        progress.fillAmount = Mathf.Min((float)flower / eventData.Flower, 1f);
        progressText.text = flower + "/" + eventData.Flower;
    }
}
