/*
 * Runs the puzzle level's result screen. SetWin receives the outcome, reward and old-score flag,
 * reports completion and requests an interstitial; Show then plays the star animation and may add
 * a time-limited pack cell. UpdateStarInfo refreshes a 15-star progress bar at start, on
 * UpdateStarInfoEvent and from StartSpin, and spawns the spin board when a reward is pending.
 * Pressing Next starts crNextLevel, which closes the view, hands out pending subscription and
 * weekly card rewards one at a time, then goes to rating or quit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using PelviRio;
using DG.Tweening;

/// <summary>
/// 拼圖遊戲結算界面.
/// </summary>
public class UIPuzzleGameEnd : UIMoveAnimationView
{
    [SerializeField]
    private GameObject Win;

    /// <summary>
    /// 遊戲失敗的時候顯示的節目.
    /// </summary>
    [SerializeField]
    private GameObject Quit;

    /// <summary>
    /// 下一關.
    /// </summary>
    [SerializeField]
    private Button Next;

    [SerializeField]
    private Animator StarAnimator;

    /// <summary>
    /// 星星的文字說明.
    /// </summary>
    [SerializeField]
    private Text StarText;

    /// <summary>
    /// 開寶箱 Button.
    /// </summary>
    [SerializeField]
    private Button TreasureBoxButton;

    /// <summary>
    /// 遊戲結算界面出現的音效..
    /// </summary>
    [SerializeField]
    private string SFXAppearName;

    [SerializeField]
    private string SFXOpenName;

    // 關卡.
    public Text levelNum;
    // 分數.
    public PoppingScore finalScore;
    // 照片.
    public List<RectTransform> locators;

    // 賺得的金幣.
    public Text earning;

    public GameObject SpinBoard;


    private int starCount;
    /// <summary>
    /// Set by SetWin; when true, CheckGoToNext neither advances to the next level nor asks for the
    /// popup.
    /// </summary>
    private bool oldScore;

    private bool bShowShare;
    public List<GameObject> barDots = new List<GameObject>();
    /// <summary>
    /// Non-null means a spin reward is pending: SetWin hides Next, and UpdateStarInfo may spawn the
    /// spin board.
    /// </summary>
    private GameDataTurnTable currentReward;

    public GameObject packPrefab;
    public Transform bottomAnchor;
    public GameObject bottomGroup;
    private bool bWillShowBottomGroup;


    /// <summary>
    /// Replaces the serialized StarAnimator with a fresh instance of the prefab, placed under
    /// enterAnimation at sibling index 2, which sets its draw order among those children; ShowStars
    /// relies on it carrying UIStarSound.
    /// </summary>
    void Awake()
    {
        string themeType = UserStatusManager.Instance.GetCurrentThemeType();

        GameObject starAnimPrefab = Resources.Load<GameObject>("Classic/GameEndStar");

        GameObject starAnim = GameObject.Instantiate(starAnimPrefab, enterAnimation.transform, false);
        starAnim.transform.SetSiblingIndex(2);

        StarAnimator = starAnim.GetComponent<Animator>();
    }

    void Start()
    {
        // Shows progress before this level's stars are counted.
        UpdateStarInfo(0, false);
    }

    public void OnPressNext()
    {
        Next.GetComponent<DOTweenAnimation>().DORestart(true);
        ToggleButtonActive(false);
        // Started on the scene object rather than this view, because crNextLevel closes the view
        // and waits for it to deactivate, and Unity stops coroutines on a deactivated GameObject.
        UnityScene.GetCurrentScene().StartCoroutine(crNextLevel());
    }

    void OnEnable()
    {
        CitrusEventManager.instance.AddListener<UpdateStarInfoEvent>(OnUpdateStarInfoEvent, false);
        CitrusEventManager.instance.AddListener<UpdatePackCellEvent>(OnUpdatePackCellEvent, false);
    }

    void OnDisable()
    {
        CitrusEventManager.instance.RemoveListener<UpdateStarInfoEvent>(OnUpdateStarInfoEvent);
        CitrusEventManager.instance.RemoveListener<UpdatePackCellEvent>(OnUpdatePackCellEvent);
    }

    void OnUpdatePackCellEvent(UpdatePackCellEvent e)
    {
        bottomGroup.SetActive(false);
    }

    /// <summary>
    /// Recomputes with isPostTeasure true, so this level's stars already count in the total and
    /// starCount 0 adds nothing.
    /// </summary>
    public void StartSpin()
    {
        Next.gameObject.SetActive(true);
        UpdateStarInfo(0, true);
    }

    // 實際設置贏了還是輸了
    public void SetWin(bool w, int score, GameDataTurnTable reward, int starNum, bool bOldScore)
    {
        oldScore = bOldScore;

        currentReward = reward;

        // Next appears at once only without a reward; with one, StartSpin shows it later. A loss
        // hides it in either case.
        Next.gameObject.SetActive(currentReward == null);

        // bi
        BIUtility.Instance.CompleteGame(GameMain.Instance.Level.GameScore, GameMain.Instance.Level.GetStarsNum(),
            GameMain.Instance.nPlusFiveCount, GameMain.Instance.nHammerUseCount, GameMain.Instance.Level.PlayerRoundCounter,
            GameMain.Instance.fTotalIAP, GameMain.Instance.fTotalCoinCost, bOldScore);

        // network
        Singleton<NetworkHost>.Instance.StartCoroutine(Singleton<NetworkHost>.Instance.crUpdateTeamInfo());

        int lastLevel = UserStatusManager.Instance.GetLastVisitedLevel();

        levelNum.text = lastLevel.ToString();

        // 控制成敗的節目.
        Win.SetActive(w);

        if (!w)
        {
            Next.gameObject.SetActive(false);
        }

        AdsUtility.Instance.TryToShowInterstitial("gameover_inter");
    }

    public override void Show()
    {
        base.Show();

        AdsUtility.Instance.HideBanner();

        ShowStars();

        // 後台數値計算.
        BIUtility.Instance.UpdateProfile();

        // 只有达到 10 關之後而且在時效內才顯示.
        bWillShowBottomGroup = UserStatusManager.Instance.GetClearedLevel() >= 10
            &&  UserStatusManager.Instance.IsInHotPackTime();

        // Eligible players get a pack cell; the first eligible show stamps the hot pack tick one
        // hour ahead, and later shows keep that stamp because it is no longer 0.
        if (bWillShowBottomGroup)
        {
            if (UserStatusManager.Instance.GetHotPackTick() == 0)
            {
                UserStatusManager.Instance.SetHotPackTick(UnbiasedTime.Instance.Now().AddHours(1).Ticks);
            }

            int packId =  UserStatusManager.Instance.FindNextValidPack();

            var cellObj = GameObject.Instantiate(packPrefab, bottomAnchor, false);
            UIHotCell cell = cellObj.GetComponent<UIHotCell> ();
            cell.Setup(packId, true, null);
        }

        bottomGroup.SetActive(bWillShowBottomGroup);
    }

    public override void Close()
    {
        // Guarded by activeSelf so crNextLevel can call Close at several steps without replaying
        // the close.
        if (gameObject.activeSelf)
        {
            base.Close();

            ToggleButtonActive(false);
        }
    }

    public override void PostClose()
    {
        base.PostClose();
    }

    public void StartPoppingScore()
    {
        finalScore.StartPopping();
    }

    public override void PostShow()
    {
        base.PostShow();

        if (this.Win.activeSelf)
        {
            // 檢測是否啟動教程.
            GameTutorialMain.Instance.CheckTutorialToggleFinishLevel(UserStatusManager.Instance.GetLastVisitedLevel());
            StartPoppingScore();
        }
    }

    /// <summary>
    /// 展示星星.
    /// </summary>
    private void ShowStars()
    {
        starCount = GameMain.Instance.Level.GetStarsNum();

        StarAnimator.GetComponent<UIStarSound>().SetStarCount(starCount);

        // Any count other than 2 or 3, including 0, plays the One trigger.
        string star = "One";
        if (starCount == 2)
        {
            star = "Two";
        } else if (starCount == 3)
        {
            star = "Three";
        }

        StarAnimator.SetTrigger(star);
    }

    /// <summary>
    /// Quit.
    /// </summary>
    public void QuitLevel()
    {
        if (!CheckShare())
        {
            GameMain.Instance.Quit(true);
        }

        // Runs with false, so quitting can set GoToNextLevel but never asks for the popup.
        CheckGoToNext(false);
    }

    /// <summary>
    /// Reset.
    /// </summary>
    public void ResetLevel()
    {
        // ResetGame is scheduled 0.8 seconds ahead while Close starts right away, so the reset
        // happens after the close has begun.
        Singleton<UnityTimer>.Instance.StartTimer(this, 0.8f, GameMain.Instance.ResetGame);

        Close();
    }

    /// <summary>
    /// 如果中間有彈出視窗之後, 需要等一下, 之後再讓 star 展示.
    /// </summary>
    public IEnumerator crNextLevel()
    {
        GameTutorialMain.Instance.CheckIsTutorialBtn(GameTutorialMain.eBtnType.common);

        // Read before any reward is given and used at the end to decide whether rating is due.
        int clearedLevel = UserStatusManager.Instance.GetClearedLevel();

        {
            var days1 = GameUtility.CalculateTheDayAfterTick(
                UserStatusManager.Instance.GetWeeklyCardTick1(), UnbiasedTime.Instance.Now());

            var days2 = GameUtility.CalculateTheDayAfterTick(
                UserStatusManager.Instance.GetWeeklyCardTick2(), UnbiasedTime.Instance.Now());

            var days = UserStatusManager.Instance.GetWeeklyCardType() == 1 ? days1 : days2;

            var bHaveIAPProduct = Singleton<NetworkHost>.Instance.iapController != null && 
                Singleton<NetworkHost>.Instance.iapController.GetProductById(
                    UserStatusManager.Instance.GetWeeklyCardType() == 1
                        ? "600162.renewweeklycard"
                        : "600162.weeklycard"
                ) != null;

            // Each reward step closes the view and waits until it is inactive before acting, so
            // every reward runs only after the result screen is gone.
            if (UserStatusManager.Instance.GetSubscriptionInstantBonusTime() > 0)
            {
                Close();
                while (gameObject.activeSelf)
                {
                    yield return null;
                }

                yield return GameMain.Instance.StartCoroutine(UserSocialManager.Instance.crExecuteWeeklyCardInstantReward());

            }

            // Card 1 pays 100 diamonds when days1 is between 1 and 7 and its status is 0, then
            // sets status 1 so later level ends skip it; the loop waits until the card reward view
            // closes before card 2 is checked.
            if (days1 >= 1 && days1 <= 7 && UserStatusManager.Instance.GetWeeklyCardStatus1() == 0)
            {
                Close();
                while (gameObject.activeSelf)
                {
                    yield return null;
                }

                UserItemManager.Instance.AddItem(JellyData.Diamond
                    , 100, AnalysisConstant.ETrigger.PuzzleGameEnd.ToString());

                UserStatusManager.Instance.SetWeeklyCardStatus1(1);

                CitrusEventManager.instance.Raise(new ResourceUpdateEvent());
                CitrusEventManager.instance.Raise(new ShowCardRewardEvent((int)days1));

                while (GameMain.Instance.HaveCardRewardView())
                {
                    yield return null;
                }
            }

            // Same for card 2; if both qualify, their two reward views appear one after the other.
            if (days2 >= 1 && days2 <= 7 && UserStatusManager.Instance.GetWeeklyCardStatus2() == 0)
            {
                Close();
                while (gameObject.activeSelf)
                {
                    yield return null;
                }

                UserItemManager.Instance.AddItem(JellyData.Diamond
                    , 100, AnalysisConstant.ETrigger.PuzzleGameEnd.ToString());

                UserStatusManager.Instance.SetWeeklyCardStatus2(1);

                CitrusEventManager.instance.Raise(new ResourceUpdateEvent());
                CitrusEventManager.instance.Raise(new ShowCardRewardEvent((int)days2));

                while (GameMain.Instance.HaveCardRewardView())
                {
                    yield return null;
                }
            }
        }

        // Rating runs only when the stored rating time is not positive and the cleared level needs
        // rating; otherwise the game quits through crQuit. Both run on GameMain, so they keep
        // running after this view is hidden.
        if (UserStatusManager.Instance.GetRatingTime() <= 0 && GameArrayManager.Instance.NeedRatingInLevel(clearedLevel))
        {
           
            Close();

            GameMain.Instance.StartCoroutine(GameMain.Instance.crRating());
                
        } else
        {
            Close();
            GameMain.Instance.StartCoroutine(GameMain.Instance.crQuit());
        }
    }

    /// <summary>
    /// Acts only when the last visited level is the newest cleared one and not the final level.
    /// Example: last 12, cleared 12, 200 levels sets GoToNextLevel true unless oldScore; last 8,
    /// cleared 12 changes nothing.
    /// </summary>
    public void CheckGoToNext(bool bShowPopup)
    {
        int lastLevel = UserStatusManager.Instance.GetLastVisitedLevel();
        if ( lastLevel == UserStatusManager.Instance.GetClearedLevel() && lastLevel < GameLevelManager.Instance.GetLevelCount() )
        {
            GameLevelManager.Instance.GoToNextLevel = !oldScore;
            GameLevelManager.Instance.ShowPopup = bShowPopup && !oldScore;
        }
    }


    private bool CheckShare()
    {
        return false;
    }

    public override bool IfShowOpenSound()
    {
        return false;
    }

    private int GetStarBeforeLevel()
    {
        return UserDataManager.Instance.LevelDataSave.GetLevelStarCount(0, GameLevelManager.Instance.GetLevelCount()) - GameMain.Instance.Level.GetStarsNum();
    }

    private void OnUpdateStarInfoEvent(UpdateStarInfoEvent e)
    {
        UpdateStarInfo(e.starCount, e.bPostTreasure);
    }
#region 转盘.
    /// <summary>
    /// Example: 40 saved stars with 3 from this level, before treasure, gives a base of 37 and
    /// offset 2, so the bar shows 7 plus starCount; at starCount 3 that is 10/15 with the first 10
    /// dots lit. After treasure the base is 40, giving the same 10 with starCount 0.
    /// </summary>
    public void UpdateStarInfo(int starCount, bool isPostTeasure)
    {
        int currentStarNum = GameMain.Instance.Level.GetStarsNum();
        int allStarCount = UserDataManager.Instance.LevelDataSave.GetLevelStarCount(0, GameLevelManager.Instance.GetLevelCount());
        int starCountBeforeCurrentLevel = isPostTeasure ? allStarCount : allStarCount - currentStarNum;
       
        int offset = starCountBeforeCurrentLevel / 15;

        int currentShowCount = starCountBeforeCurrentLevel - 15 * offset + starCount;

        StarText.text = currentShowCount.ToString() + "/15";
        for (int i = 0; i < barDots.Count; ++i)
        {
            barDots[i].SetActive(i < currentShowCount);
        }

        // Spawns the spin board only when the reported count equals the stars earned this level
        // and a reward is pending.
        if (starCount == currentStarNum && currentReward != null)
        {
            // 在結算界面顯示轉盤.
            GameSoundManager.Instance.PlaySFX("Turntable_Appear");

            GameObject spinBo = GameObject.Instantiate(SpinBoard, enterAnimation.transform, false);
            spinBo.GetComponent<UISpinGame>().SetupRewardIndex(currentReward.Id, this);

        }
    }
#endregion
}
