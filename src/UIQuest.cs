/*
 * Shows one quest icon that stays hidden until the local clock reaches the quest's canShowTicks.
 * Update checks this each frame while the quest is hidden; on reveal it hides the cover, adds the
 * click handler that opens the quest detail, and opens that detail straight away.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIQuest : MonoBehaviour {
    public GameObject hiddenPic;

    private Quest LogicQuest;
    private bool isHiddenQuest = true;

    public void SetLogicQuest(Quest q)
    {
        LogicQuest = q;
        isHiddenQuest = true;
        hiddenPic.SetActive(true);
        // Clearing the listeners here means that the reveal adds exactly one click handler, even
        // when the icon is reused for another quest.
        GetComponent<Button>().onClick.RemoveAllListeners();
    }

    // Use this for initialization
    void Start ()
    {
        // LogicQuest is dereferenced here, so SetLogicQuest must be called before Start runs.
        UIUtility.SetText(transform, LogicQuest.Bonus.ToString());
    }
	
	// Update is called once per frame
	void Update () {
        if(isHiddenQuest)
        {
            CheckHiddenQuest();
        }
    }


    void CheckHiddenQuest()
    {
        DateTime currentTime = DateTime.Now;
        if(currentTime.Ticks >= LogicQuest.canShowTicks)
        {
            hiddenPic.SetActive(false);
            isHiddenQuest = false;

            GetComponent<Button>().onClick.AddListener(()=> 
            {
                GameQuestMain.Instance.SetQuestDetail(LogicQuest);
            });
            UIUtility.SetText(transform, LogicQuest.Bonus.ToString());
            GameQuestMain.Instance.SetQuestDetail(LogicQuest);
        }

        // The countdown is truncated toward zero, so 12.9 s left shows "12". It is also computed
        // on the frame of the reveal, when it can be zero or negative.
        System.TimeSpan t = new System.TimeSpan(LogicQuest.canShowTicks - System.DateTime.Now.Ticks);
        UIUtility.SetText(hiddenPic.transform, ((int)t.TotalSeconds).ToString());
    }
}
