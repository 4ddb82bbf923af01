/*
 * Entry window for the sunflower event. Awake builds the reward strip, sized to the reward count,
 * and a pool of twelve rank cells. Setup fills progress blocks, the days-left indicator, tickets
 * and the completion state, and scrolls the strip to the current reward level. OnEnable starts a
 * countdown that refreshes every second and draws the ranking from NetworkHost, fetching again
 * when no users are cached or the cache is older than ten minutes. Entering needs a ticket;
 * otherwise the restore ticket view opens, and its close event retries the entry.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PelviRio;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class RefreshRankGridEvent : CitrusGameEvent
{
    /// <summary>
    /// Defaults to true, so the handler asks for a network fetch unless told otherwise.
    /// </summary>
    public bool bFetchAgain = true;
    public RefreshRankGridEvent(bool fetchAgain = true)
    {
        bFetchAgain = fetchAgain;
    }
    
}

public class EventWindowCloseEvent : CitrusGameEvent
{
    
}
public class UISunFlowerEnterView : UIMoveAnimationView
{
    public List<GameObject> blocks;

    public List<GameObject> numbers;

    public Button startButton;

    public GameObject cdBackground;

    public Text cdText;

    public Text ticketText;

    // days indicator
    public List<GameObject> days;

    public GameObject completeGroup;

    public Text flowerText;

    public Transform grid;

    public GameObject rewardPrefab;

    public GameObject sLetter;
    
    // rank
    public GameObject fetchingCircle;
    public Transform rankGrid;
    public GameObject rankCell;
    /// <summary>
    /// Fixed pool filled by RefreshRankGrid. Cells left unused are hidden.
    /// </summary>
    private List<GameObject> rankCells = new List<GameObject>();

    void Awake()
    {
        int count = GameEventManager.Instance.GetTotalRewardCount();
        RectTransform rect = grid as RectTransform;
        // Strip width is count times cell width minus 30. For example, 5 rewards with a 200 cell
        // width give 970.
        rect.sizeDelta = new Vector2(-30 + count * grid.GetComponent<GridLayoutGroup>().cellSize.x, 
            rect.sizeDelta.y);

        for (int i = 0; i < GameEventManager.Instance.GetTotalRewardCount(); i++)
        {
            GameObject reward = Instantiate(rewardPrefab, grid, false);
            reward.GetComponent<UIEventRewardCell>().Setup(i);
        }
        
        rankCells.Clear();
        // Twelve cells are created once and start inactive. RefreshRankGrid only ever writes into
        // these.
        for (int i = 0; i < 12; i++)
        {
            GameObject cell = Instantiate<GameObject>(this.rankCell, rankGrid, false);
            rankCells.Add(cell);
            cell.SetActive(false);
        }
    }

    void OnRefreshRankGridEvent(RefreshRankGridEvent e)
    {
        RefreshRankGrid(e.bFetchAgain);
    }

    // Use this for initialization
    public void Setup()
    {
        int ticket = UserStatusManager.Instance.GetSunflowerTicket();
        int progress = UserStatusManager.Instance.GetSunflowerProgress();
        int totalProgress = UserStatusManager.Instance.GetTotalSunflower();
        int rewardIndex = GameEventManager.Instance.GetRewardLevel(totalProgress);

        RectTransform rect = grid as RectTransform;
        // Moves the strip left by one cell width per reward level, clamped between -width + 748
        // and 0. For example, level 3 with a 200 cell and a width of 970: 273 - 600 = -327, which
        // is clamped to -222.
        float targetValue = 273 - (grid.GetComponent<GridLayoutGroup>().cellSize.x * rewardIndex);
        float posX = Mathf.Clamp(targetValue, -rect.sizeDelta.x + 748, 0);
        rect.anchoredPosition = new Vector2(posX, rect.anchoredPosition.y);

        for (int i = 0; i < blocks.Count; i++)
        {
            // The first progress blocks and numbers are shown. numbers needs at least as many
            // entries as blocks.
            blocks[i].SetActive(i < progress);
            numbers[i].SetActive(i < progress);
        }

        int leftDays = GameUtility.GetEventLeftDays();
        for (int i = 0; i < days.Count; i++)
        {
            // Only the indicator at index leftDays - 1 is active. None is active when leftDays is
            // out of range.
            days[i].SetActive(i + 1 == leftDays);
        }

        sLetter.SetActive(leftDays > 1);
        // Progress of 10 or more counts as complete. The countdown shows only before completion
        // and when no ticket is held.
        cdBackground.SetActive(progress < 10 && !(ticket > 0));
        startButton.gameObject.SetActive(progress < 10);

        // A negative ticket count is shown as 0.
        ticketText.text = Mathf.Max(UserStatusManager.Instance.GetSunflowerTicket(), 0).ToString();
        cdText.gameObject.SetActive(progress < 10 && !(ticket > 0));
        // completed
        completeGroup.SetActive(progress >= 10);
        flowerText.text = UserStatusManager.Instance.GetTotalSunflower().ToString();

    }

    void OnEnable()
    {
        
        StartCoroutine(crSetup());
        CitrusEventManager.instance.AddListener<RestoreTicketPostCloseEvent>(OnRestoreTicketPostCloseEvent);
        CitrusEventManager.instance.AddListener<UpdateTicketEvent>(OnUpdateTicketEvent);
        CitrusEventManager.instance.AddListener<RefreshRankGridEvent>(OnRefreshRankGridEvent);
        CitrusEventManager.instance.AddListener<EventWindowCloseEvent>(OnEventWindowCloseEvent);
        RefreshRankGrid(true);
    }

    void OnDisable()
    {
        CitrusEventManager.instance.RemoveListener<RestoreTicketPostCloseEvent>(OnRestoreTicketPostCloseEvent);
        CitrusEventManager.instance.RemoveListener<UpdateTicketEvent>(OnUpdateTicketEvent);
        CitrusEventManager.instance.RemoveListener<RefreshRankGridEvent>(OnRefreshRankGridEvent);
        CitrusEventManager.instance.RemoveListener<EventWindowCloseEvent>(OnEventWindowCloseEvent);
    }

    private void OnUpdateTicketEvent(UpdateTicketEvent e)
    {
        ticketText.text = Mathf.Max(UserStatusManager.Instance.GetSunflowerTicket(), 0).ToString();
    }

    private void OnRestoreTicketPostCloseEvent(RestoreTicketPostCloseEvent e)
    {
        TryStartSpecialLevel();
    }
    

    private IEnumerator crSetup()
    {
        System.DateTime time = UnbiasedTime.Instance.Now();
        // Seconds until midnight by UnbiasedTime. At 22:30:15 this is 7200 - 1800 - 15 = 5385,
        // shown as 01h 29m.
        int secondsLeft = (24 - time.Hour) * 3600 - time.Minute * 60 - time.Second;
        cdText.text = string.Format("<color=#E09647>Next try in:</color> {0:00}h {1:00}m", secondsLeft / 3600, (secondsLeft % 3600) / 60); 
        
        yield return new WaitForSeconds(1f);
        // Each pass starts a fresh coroutine after one second. Disabling the object stops it, and
        // OnEnable starts it again.
        StartCoroutine(crSetup());
    }

    public void OnEnterLevel()
    {
        if (!TryStartSpecialLevel())
        {
            GameInitLoading.Instance.ShowRestoreTicketView();
        }
    }

    private bool TryStartSpecialLevel()
    {
        // A ticket is required. With one, the window closes and the special level starts.
        bool result = (UserStatusManager.Instance.GetSunflowerTicket() > 0);
        if (result)
        {
            this.Close();
            GameInitLoading.Instance.EnterSpecialLevel();
        }

        return result;
    }
    
    
    
    private void OnEventWindowCloseEvent(EventWindowCloseEvent e)
    {
        this.Close();
    }

    private void RefreshRankGrid(bool willFetch)
    {
        // With no cached users, only the spinner is shown. Drawing waits for a later call that
        // finds users.
        if (Singleton<NetworkHost>.Instance.rankUsers.Count <= 0)
        {
            fetchingCircle.SetActive(true);
            
            if (willFetch)
            {
                Singleton<NetworkHost>.Instance.StartCoroutine(
                    Singleton<NetworkHost>.Instance.crTryToGetSunFlowerScore());	
            }
            
            return;
        }
        
        fetchingCircle.SetActive(false);
        // If the cached ranking is older than ten minutes, a fetch starts, but the cached list is
        // still drawn now.
        DateTime lastRankTime = Singleton<NetworkHost>.Instance.lastRankTimer.AddMinutes(10);
        if (lastRankTime.CompareTo(UnbiasedTime.Instance.Now()) < 0)
        {
            if (willFetch)
            {
                
                Singleton<NetworkHost>.Instance.StartCoroutine(
                    Singleton<NetworkHost>.Instance.crTryToGetSunFlowerScore());	
            }
        }
        
        int i = 0;

        // if don't connect version
        if (!UserStatusManager.Instance.FBIdExsits())
        {
            // Not connected: every user is listed from rank 1, followed by a self cell marked -1
            // and a connect cell. With 12 cells, the user count plus these two must fit.
            for (; i < Singleton<NetworkHost>.Instance.rankUsers.Count; i++)
            {
                RankUser p = Singleton<NetworkHost>.Instance.rankUsers[i];
                UIRankCell cell = rankCells[i].GetComponent<UIRankCell>();
                cell.UpdateCell(i + 1, p.facebookName, p.sunflowerScore, p.facebookIcon);
            }

            // self cell
            rankCells[i].GetComponent<UIRankCell>().UpdateSelfCell(-1);
            i++;

            // conenct cell
            rankCells[i].GetComponent<UIRankCell>().UpdateConnectCell();
            i++;
        }
        // if is connect version
        else
        {
            // remove self cell which have fb information
            string fbId = UserStatusManager.Instance.GetCurrentUserFBId();
            int Myscore = UserStatusManager.Instance.GetTotalSunflower();
            // Removes the player's own entry from NetworkHost's shared list itself, not from a
            // copy.
            Singleton<NetworkHost>.Instance.rankUsers.RemoveAll((RankUser u)
                => { return u.facebookId == fbId; });

            bool isAdded = false;
            for (int k = 0; k < Singleton<NetworkHost>.Instance.rankUsers.Count; k++)
            {
                RankUser p = Singleton<NetworkHost>.Instance.rankUsers[k];
                int score = p.sunflowerScore;
                // The self cell goes before the first user with a strictly lower score. With
                // scores 50, 40, 30 and a player score of 40, the order is 50, 40, self (rank 3),
                // 30. A tie places the player after the other user.
                if (Myscore > score && !isAdded)
                {
                    isAdded = true;
                    rankCells[i].GetComponent<UIRankCell>().UpdateSelfCell(i + 1);
                    i++;
                }

                UIRankCell cell = rankCells[i].GetComponent<UIRankCell>();
                cell.UpdateCell(i + 1, p.facebookName, p.sunflowerScore, p.facebookIcon);
                i++;
            }

            // add self if haven't added
            if (!isAdded)
            {
                // If not inserted earlier, the player gets the next rank when fewer than ten cells
                // are used. Otherwise the rank comes from NetworkHost.MyRank.
                if (i < 10)
                {
                    rankCells[i].GetComponent<UIRankCell>().UpdateSelfCell(i + 1);
                }
                else
                {
                    rankCells[i].GetComponent<UIRankCell>().UpdateSelfCell(Singleton<NetworkHost>.Instance.MyRank);
                }

                i++;
            }
        }
        
        // should update last because we fetch ranker per 10 mins, we need to refresh everytime 
        for (; i < 12; i++)
        {
            rankCells[i].SetActive(false);
        }
    }
}
