/*
 * Shows the details of one quest: its bonus coins and one item cell per required source. Start
 * shows the first quest and wires Submit and GiveUp, which act on mCurrentQuest when clicked, so
 * they follow any later Set call.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIQuestDetail : MonoBehaviour {
    [SerializeField]
    GridLayoutGroup Items;
    [SerializeField]
    UIItem ItemPrefeb;

    [SerializeField]
    Button Submit;
    public Button GiveUp;

    [SerializeField]
    Transform Coins;

    Quest mCurrentQuest;

    // Use this for initialization
    void Start ()
    {
        Set(GameQuestMain.Instance.Quests[0]);

        Submit.onClick.AddListener(() =>
        {
            GameQuestMain.Instance.SubmitQuest(mCurrentQuest);
        });
        GiveUp.onClick.AddListener(() =>
        {
            GameQuestMain.Instance.GiveUpQuest(mCurrentQuest);
        });
    }
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    public void Set(Quest q)
    {
        this.mCurrentQuest = q;

        UIUtility.SetText(Coins, q.Bonus.ToString());
        // DestroyImmediate is needed because a deferred Destroy would not lower childCount, and
        // this loop would never end.
        while (Items.transform.childCount > 0)
        {
            DestroyImmediate(Items.transform.GetChild(0).gameObject);
        }
        // Source and SourceCount are read by the same index, so SourceCount needs at least as many
        // entries as Source.
        for (int i = 0; i < q.Source.Count; i++)
        {
            int need = q.Source[i];
            UIItem newone = Instantiate(ItemPrefeb);
            newone.transform.SetParent(Items.transform, false);
            newone.SetItem(need, q.SourceCount[i], true);
        }
    }

}
