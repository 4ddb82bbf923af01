using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Main of the quest scene.
/// </summary>
public class GameQuestMain : UnityScene
{
    static GameQuestMain mSelf;

    public static GameQuestMain Instance
    {
        get
        {
            if (mSelf == null)
            {
                mSelf = GameObject.FindObjectOfType<GameQuestMain>();
            }
            return mSelf;
        }
    }

    /// <summary>
    /// The player's current quests.
    /// </summary>
    public List<Quest> Quests = new List<Quest>();

    public Transform questGrid;
    public UIQuestDetail questDetail;

    UserRandomTask mTasks;
    UserKitchen mKitchen;
    List<UIQuest> mQuestViews = new List<UIQuest>();

    /// <summary>
    /// A blank slot takes a new random quest; each quest gets its cell in the grid.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        int user = UserStatusManager.Instance.GetCurrentUser();
        mTasks = new UserRandomTask(user);
        mKitchen = new UserKitchen(user);
        for (int i = 0; i < mTasks.UserRandomTasks.Count; i++)
        {
            if (mTasks.IsBlank(i))
            {
                mTasks.SetRandomTask(i, Quest.CreateRand());
            }
            Quests.Add(mTasks.UserRandomTasks[i]);

            UIQuest view = GameAssetManager.LoadGameObject("UI/Quest/Quest").GetComponent<UIQuest>();
            view.transform.SetParent(questGrid, false);
            view.SetLogicQuest(Quests[i]);
            mQuestViews.Add(view);
        }
        mTasks.Save();
    }

    /// <summary>
    /// Shows q in the quest detail.
    /// </summary>
    public void SetQuestDetail(Quest q)
    {
        questDetail.Set(q);
    }

    /// <summary>
    /// Takes the quest's foods from the kitchen's ready food and gives its bonus in coins; refused
    /// with a message when any is short.
    /// </summary>
    public void SubmitQuest(Quest q)
    {
        Dictionary<int, int> needs = new Dictionary<int, int>();
        for (int i = 0; i < q.Source.Count; i++)
        {
            needs.TryGetValue(q.Source[i], out int need);
            needs[q.Source[i]] = need + q.SourceCount[i];
        }
        foreach (KeyValuePair<int, int> need in needs)
        {
            if (!mKitchen.ReadyFood.TryGetValue(need.Key, out int have) || have < need.Value)
            {
                UIPopupPanel.Show("Not enough " + GameItemManager.Instance.GetItem(need.Key).Desc);
                return;
            }
        }
        foreach (KeyValuePair<int, int> need in needs)
        {
            mKitchen.TryToDecReadyFood(need.Key, need.Value);
        }
        UserItemManager.Instance.AddItem(UserItemManager.diamondId, q.Bonus);
        ReplaceQuest(q);
    }

    public void GiveUpQuest(Quest q)
    {
        ReplaceQuest(q);
    }

    /// <summary>
    /// The slot of q takes a new random quest, saved.
    /// </summary>
    void ReplaceQuest(Quest q)
    {
        int index = Quests.IndexOf(q);
        Quests[index] = Quest.CreateRand();
        mTasks.SetRandomTask(index, Quests[index]);
        mTasks.Save();
        mQuestViews[index].SetLogicQuest(Quests[index]);
    }
}
