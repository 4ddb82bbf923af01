using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using PelviRio;

/// <summary>
/// Main of the puzzle scene: owns the level being played, the board scenes, the game state and
/// the in-level views, and runs the leave, retry and rating flows.
/// </summary>
public class GameMain : UnitySceneWithCommonPopups
{
    /// <summary>
    /// Level goals. The numbering follows the order of UIUtilityManager.GetPicName, from 0; level
    /// data that stores a goal as a number must use the same order.
    /// </summary>
    public enum TargetType
    {
        Blue,
        AutoBlue,
        Red,
        AutoRed,
        Yellow,
        AutoYellow,
        Orange,
        AutoOrange,
        Purple,
        AutoPurple,
        Green,
        AutoGreen,
        AutoUniversal,
        Spice,
        Spice2,
        Spice3,
        Spice4,
        Egg,
        ColorBalloon,
        PropBlocker,
        WrappedCombo,
        Cake,
        Dirty,
        Ice,
        Chocolate,
        Pig,
        ColoredCake,
        Calabash,
        Mole,
        Elephant,
        Plant,
        EggHouse,
        MagicBall,
        Jam,
        ItemHV,
        ItemArea,
        ItemAll,
        LockedPig,
        SnowMan,
        TargetRocket,
        Owl,
        DropCake,
        Balloon,
        Sun,
        Amber,
        Airplane,
    }

    public enum GameState
    {
        Running,
        Locking,
        GameOver,
    }

    public enum LimitType
    {
        Move,
    }

    /// <summary>
    /// Raised when the board is reset, so views holding per-level content clear it.
    /// </summary>
    public class GameResetEvent : CitrusGameEvent
    {
    }

    static GameMain mSelf;

    /// <summary>
    /// The puzzle scene's main, or null outside the puzzle scene.
    /// </summary>
    public static GameMain Instance
    {
        get
        {
            if (mSelf == null)
            {
                mSelf = GameObject.FindObjectOfType<GameMain>();
            }
            return mSelf;
        }
    }

    public UIPuzzleHub puzzleHub;

    /// <summary>
    /// What shows the board; its nodes are the objects the player taps.
    /// </summary>
    [SerializeField]
    PuzzleScene Board;

    /// <summary>
    /// The hub's moves left, score and stars earned.
    /// </summary>
    [SerializeField]
    ImageFontSetter MoveNumber;

    [SerializeField]
    ImageFontSetter ScoreNumber;

    [SerializeField]
    ImageFontSetter StarNumber;

    /// <summary>
    /// Holds the layers of the pop effects, one child a layer, by name.
    /// </summary>
    [SerializeField]
    Transform PopEffLayers;

    UIPuzzlePallete mPallete;

    UIPlusStepView mPlusStepView;

    /// <summary>
    /// When the level started, for the level-end report.
    /// </summary>
    float mStartTime;

    PuzzleSceneInstance[] mScenes;

    /// <summary>
    /// Where a tapped node goes while an item or a skill act is picking, else null.
    /// </summary>
    Func<PuzzleNodeInstance, bool> mOnPickNode;

    public string SFXCharaSkillClickedName;

    public string SFXLoseName;

    /// <summary>
    /// The level's targets, shown as the level starts.
    /// </summary>
    [SerializeField]
    UIGameTargeting Targeting;

    [SerializeField]
    UIPlayerAdmire PlayerAdmire;

    /// <summary>
    /// The score on its way to the level's last star.
    /// </summary>
    [SerializeField]
    UIValueScrollBar ScoreBar;

    [SerializeField]
    UIPuzzleGamePause PauseView;

    UIBattleItemView mBattleItemView;

    UIFreeBoosterView mFreeBoosterView;

    /// <summary>
    /// Moves the extra-moves booster (503) gives.
    /// </summary>
    const int PreItemMoves = 5;

    /// <summary>
    /// Seconds a booster taken into the level takes to play out.
    /// </summary>
    const float PreItemTime = 0.5f;

    /// <summary>
    /// While set, refusing the extra-moves offer shows it once more.
    /// </summary>
    [HideInInspector]
    public bool bDoublePlusFive = false;

    /// <summary>
    /// A free hammer is used before the hammer stock.
    /// </summary>
    [HideInInspector]
    public bool bFreeHammer = false;

    [HideInInspector]
    public bool bRefuseRestoreByAd = false;

    /// <summary>
    /// Extra moves bought in this level; the price of the next purchase steps up with it.
    /// </summary>
    [HideInInspector]
    public int nPlusFiveCount = 0;

    [HideInInspector]
    public int nHammerUseCount = 0;

    /// <summary>
    /// Dollars spent in purchases during this level, for the level-end report.
    /// </summary>
    [HideInInspector]
    public float fTotalIAP = 0;

    /// <summary>
    /// Diamonds spent during this level, for the level-end report.
    /// </summary>
    [HideInInspector]
    public float fTotalCoinCost = 0;

    public GameLevel Level { get; private set; }

    public GameState State { get; set; }

    public UIBattleItemView battleItemView
    {
        get
        {
            if (mBattleItemView == null)
            {
                mBattleItemView = LoadView<UIBattleItemView>("Menu/BattleItemPurchaseView");
            }
            return mBattleItemView;
        }
    }

    /// <summary>
    /// The colour picker (prefab UI/Puzzle/Pallete), made again after it has ended.
    /// </summary>
    public UIPuzzlePallete UIPallete
    {
        get
        {
            if (mPallete == null)
            {
                mPallete = GameAssetManager.LoadUIGameObject("Puzzle/Pallete", false).GetComponent<UIPuzzlePallete>();
                mPallete.transform.SetParent(puzzleHub.transform, false);
            }
            return mPallete;
        }
    }

    /// <summary>
    /// The extra-moves offer (prefab UI/Puzzle/PlusStepView).
    /// </summary>
    public UIPlusStepView PlusStepView
    {
        get
        {
            if (mPlusStepView == null)
            {
                mPlusStepView = LoadView<UIPlusStepView>("Puzzle/PlusStepView");
            }
            return mPlusStepView;
        }
    }

    /// <summary>
    /// A new view from the UI prefab at path, inactive, under the scene.
    /// </summary>
    T LoadView<T>(string path) where T : Component
    {
        GameObject view = GameAssetManager.LoadUIGameObject(path, false);
        view.transform.SetParent(transform, false);
        return view.GetComponent<T>();
    }

    /// <summary>
    /// Plays the level last visited (UserStatusManager), or for an event level the stage the event's
    /// progress has reached, from the level data, on a new board. The
    /// level costs a life (value 34) unless lives are unlimited; from full lives the refill clock
    /// starts now; an event level costs a medal instead (the +5 offer counts it as still held), and
    /// the last one starts the wait for new medals. Its targets are shown, then the boosters taken
    /// into it are applied, then its tutorial starts.
    /// </summary>
    void Start()
    {
        LevelData data = GameLevelManager.Instance.LoadLevel(GameLevelManager.Instance.SpecialLevel > 0
            ? UserStatusManager.Instance.GetChickProgress() % GameLevelManager.Instance.GetLevelCount() + 1
            : UserStatusManager.Instance.GetLastVisitedLevel());
        Level = new GameLevel(data);
        mScenes = new PuzzleSceneInstance[] { new PuzzleSceneInstance(data, Board) };
        puzzleHub.LevelNumber.SetNumber(Level.Id);
        for (int i = 0; i < data.Targets.Count; i++)
        {
            Sprite sprite = Resources.Load<Sprite>(UIUtilityManager.GetPicPath(data.Targets[i].Type, 0));
            UIUtility.SetImage(puzzleHub.puzzleCounter.transform.Find("Target" + i), sprite);
            GameObject cell = new GameObject("Target" + i, typeof(UnityEngine.UI.Image), typeof(UnityEngine.UI.Text));
            cell.transform.SetParent(Targeting.Grid.transform, false);
            cell.GetComponent<UnityEngine.UI.Image>().sprite = sprite;
            cell.GetComponent<UnityEngine.UI.Text>().text = data.Targets[i].Count.ToString();
        }
        if (GameLevelManager.Instance.SpecialLevel > 0)
        {
            UserStatusManager.Instance.SetChickTicket(UserStatusManager.Instance.GetChickTicket() - 1);
            if (UserStatusManager.Instance.GetChickTicket() <= 0)
            {
                UserStatusManager.Instance.SetChickTick(UnbiasedTime.Instance.Now().Ticks);
            }
        }
        else if (!UserStatusManager.Instance.HaveUnlimitedStamina())
        {
            if (UserItemManager.Instance.GetCount(GameConstant.StaminaItemID) == GameValueManager.Instance.GetValue((int)WaitMinEnum.StaminaMaxCount).Value)
            {
                UserStatusManager.Instance.ResetTicks(UserStatus.StatusType.StaminaTicksUTC);
            }
            UserItemManager.Instance.TryRemoveItem(GameConstant.StaminaItemID, GameValueManager.Instance.GetValue((int)WaitMinEnum.StaminaCostAmount).Value);
        }
        State = GameState.Running;
        mStartTime = Time.time;
        Targeting.Play(() =>
        {
            Targeting.gameObject.SetActive(false);
            StartCoroutine(ExecutePreItems(() => GameTutorialMain.Instance.CheckTutorialLevel(Level.Id), true));
        });
    }

    void OnEnable()
    {
        CitrusEventManager.instance.AddListener<ShowDiamondEvent>(OnShowDiamondEvent);
        CitrusEventManager.instance.AddListener<ShowMessageEvent>(OnShowMessageEvent);
        CitrusEventManager.instance.AddListener<ShowFeedbackEvent>(OnShowFeedbackEvent);
        CitrusEventManager.instance.AddListener<ShowRewardEvent>(OnShowRewardEvent);
        CitrusEventManager.instance.AddListener<ShowPackSaleEvent>(OnShowPackSaleEvent);
        CitrusEventManager.instance.AddListener<ShowWeeklyCardSaleEvent>(OnShowWeeklyCardSaleEvent);
        CitrusEventManager.instance.AddListener<ShowCardRewardEvent>(OnShowCardRewardEvent);
        CitrusEventManager.instance.AddListener<BattleItemViewShowEvent>(OnBattleItemViewShowEvent);
        CitrusEventManager.instance.AddListener<ShowAskForStaminaEvent>(OnShowAskForStaminaEvent);
    }

    void OnDisable()
    {
        CitrusEventManager.instance.RemoveListener<ShowDiamondEvent>(OnShowDiamondEvent);
        CitrusEventManager.instance.RemoveListener<ShowMessageEvent>(OnShowMessageEvent);
        CitrusEventManager.instance.RemoveListener<ShowFeedbackEvent>(OnShowFeedbackEvent);
        CitrusEventManager.instance.RemoveListener<ShowRewardEvent>(OnShowRewardEvent);
        CitrusEventManager.instance.RemoveListener<ShowPackSaleEvent>(OnShowPackSaleEvent);
        CitrusEventManager.instance.RemoveListener<ShowWeeklyCardSaleEvent>(OnShowWeeklyCardSaleEvent);
        CitrusEventManager.instance.RemoveListener<ShowCardRewardEvent>(OnShowCardRewardEvent);
        CitrusEventManager.instance.RemoveListener<BattleItemViewShowEvent>(OnBattleItemViewShowEvent);
        CitrusEventManager.instance.RemoveListener<ShowAskForStaminaEvent>(OnShowAskForStaminaEvent);
    }

    /// <summary>
    /// The coin shop, e.g. when the coins are too few for extra moves.
    /// </summary>
    void OnShowDiamondEvent(ShowDiamondEvent e)
    {
        SpawnView<UIDiamondView>("DiamondView").CommonPopupShow();
        BIUtility.Instance.LinkIAP();
    }

    /// <summary>
    /// A message, e.g. a purchase in the shop that failed.
    /// </summary>
    void OnShowMessageEvent(ShowMessageEvent e)
    {
        SpawnView<UICommonPopup>("CommonPopUpView").ShowText(e.message, e.extra);
    }

    /// <summary>
    /// The feedback form, from the rating prompt; sending it closes the prompt too.
    /// </summary>
    void OnShowFeedbackEvent(ShowFeedbackEvent e)
    {
        LoadView<UIFeedback>("Menu/FeedbackView").Show();
    }

    /// <summary>
    /// What the shop gave, e.g. the coins of its ad.
    /// </summary>
    void OnShowRewardEvent(ShowRewardEvent e)
    {
        SpawnView<UICommonPopup>("CommonPopUpView").ShowReward(e.ItemIds, e.ItemCounts, 0);
    }

    /// <summary>
    /// A pack offer, e.g. when the coins are too few for extra moves.
    /// </summary>
    void OnShowPackSaleEvent(ShowPackSaleEvent e)
    {
        UIPackSaleView view = LoadView<UIPackSaleView>("Menu/PackSaleView");
        view.SetUp(e.currentSale);
        view.Show();
    }

    /// <summary>
    /// The weekly card's offer, e.g. from the shop's question mark.
    /// </summary>
    void OnShowWeeklyCardSaleEvent(ShowWeeklyCardSaleEvent e)
    {
        UIWeeklyCardSaleView view = LoadView<UIWeeklyCardSaleView>("Menu/WeeklyCardSaleView");
        view.SetupView(e.currentMode);
        view.Show();
    }

    /// <summary>
    /// The weekly card's coins after a won level (UIPuzzleGameEnd waits while it is open).
    /// </summary>
    void OnShowCardRewardEvent(ShowCardRewardEvent e)
    {
        UICardRewardView view = LoadView<UICardRewardView>("Menu/CardRewardView");
        view.Setup(e.Days);
        view.Show();
    }

    /// <summary>
    /// A booster to buy, e.g. one the fail view offers and the player has none of.
    /// </summary>
    void OnBattleItemViewShowEvent(BattleItemViewShowEvent e)
    {
        battleItemView.UpdateInformation(e.itemId);
        battleItemView.Show();
    }

    /// <summary>
    /// The boards fill, the hub follows the level, and a running level ends once its targets are
    /// met (won) or its moves are used up (the extra-moves offer).
    /// </summary>
    void Update()
    {
        foreach (PuzzleSceneInstance scene in mScenes)
        {
            scene.Settle();
        }
        MoveNumber.SetNumber(Level.GetLimitCounter(LimitType.Move));
        ScoreNumber.SetNumber(Level.GameScore);
        ScoreBar.Set(Level.GameScore, Level.Data.StarScores[Level.Data.StarScores.Count - 1], UIValueScrollBar.TextType.Fraction);
        StarNumber.SetNumber(Level.GetStarsNum());
        for (int i = 0; i < Level.Data.Targets.Count; i++)
        {
            UIUtility.SetText(puzzleHub.puzzleCounter.transform.Find("Target" + i), Level.GetTargetLeft(i).ToString());
        }
        if (State == GameState.Running)
        {
            if (Level.IsTargetMet())
            {
                Level.EndGame(true);
            }
            else if (Level.GetLimitCounter(LimitType.Move) <= 0)
            {
                State = GameState.Locking;
                StartCoroutine(crPlusStep());
            }
        }
    }

    /// <summary>
    /// A node tapped by the player: it goes to the item or skill act that is picking; else its
    /// group of one colour (a rocket's: its column or row) pops, for one move, when it has at least
    /// MinPopCount nodes.
    /// </summary>
    public void TapNode(PuzzleNodeInstance node)
    {
        if (!CanPlayerClick())
        {
            return;
        }
        if (IsPicking())
        {
            mOnPickNode(node);
            return;
        }
        PuzzleSceneInstance scene = node.StayingBlock.PuzzleCoreScene;
        List<PuzzleBlockInstance> group = node.IsNormalNode() ? scene.GetSameColorGroup(node.StayingBlock) : scene.GetRocketLine(node.StayingBlock);
        if (group.Count < PuzzleSceneInstance.MinPopCount)
        {
            return;
        }
        scene.GamePuzzleInfo.PopCount = group.Count;
        Level.PlayerRoundCounter++;
        AddMoveStep(1);
        foreach (PuzzleBlockInstance block in group)
        {
            block.StayingNode.PopSelf(false, PuzzlePoppingMethod.ElimitateType.SelfPop);
        }
        PlayerAdmire.Play(null, UIPlayerAdmire.GetAdmire(scene));
    }

    public PuzzleScene GetScene(int index)
    {
        return mScenes[index].GameScene;
    }

    /// <summary>
    /// Size of one block of the given board, in the board's local units.
    /// </summary>
    public Vector2 GetBlockSize(int sceneIndex)
    {
        Vector2 size = GetScene(sceneIndex).GetComponent<RectTransform>().sizeDelta;
        return new Vector2(size.x / mScenes[sceneIndex].Width, size.y / mScenes[sceneIndex].Height);
    }

    /// <summary>
    /// Parent for a pop effect of the given name.
    /// </summary>
    public Transform GetPopEffLayer(string effName)
    {
        return PopEffLayers.Find(effName);
    }

    public bool CanPlayerClick()
    {
        return State == GameState.Running;
    }

    public bool CanPlayerPause()
    {
        return State == GameState.Running;
    }

    public bool IsPicking()
    {
        return mOnPickNode != null;
    }

    /// <summary>
    /// Until EndPicking, a tapped node goes to onPickNode (an item's or a skill act's OnPickNode).
    /// </summary>
    public void StartPicking(Func<PuzzleNodeInstance, bool> onPickNode)
    {
        mOnPickNode = onPickNode;
    }

    public void EndPicking()
    {
        mOnPickNode = null;
    }

    public void EndPicking(PuzzleSkillAct act)
    {
        EndPicking();
        act.DarkBoard(false);
    }

    /// <summary>
    /// Whether a node that has left its block (popped or replaced) is still shown on its way off
    /// the board.
    /// </summary>
    public bool HasFlyingNode()
    {
        foreach (PuzzleSceneInstance scene in mScenes)
        {
            foreach (PuzzleNode node in scene.GameScene.GetComponentsInChildren<PuzzleNode>())
            {
                if (node.Node.StayingBlock == null)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Stops the player's taps until UnLockGame. What b chooses is not told by the callers.
    /// </summary>
    public void LockGame(bool b)
    {
        State = GameState.Locking;
    }

    public void UnLockGame(GameState state, bool b)
    {
        State = state;
    }

    /// <summary>
    /// Starts the pet's cast; x and y give the picked block's place on the board, about -1..1.
    /// </summary>
    public void OnPetSkillCasting(float x, float y)
    {
        LockGame(false);
        GetScene(0).CastingAlly.Cast(x, y);
    }

    /// <summary>
    /// Shakes the board.
    /// </summary>
    public void DitherPan()
    {
        CitrusEventManager.instance.Raise(new PerformPuzzleShake("Dither"));
    }

    /// <summary>
    /// Adds to the moves used, so a negative amount gives moves back.
    /// </summary>
    public void AddMoveStep(int step)
    {
        Level.AddLimitCounter(LimitType.Move, step);
        CitrusEventManager.instance.Raise(new MoveUpdateEvent());
    }

    /// <summary>
    /// Shows the extra-moves offer; once it has closed refused, the level is lost.
    /// </summary>
    IEnumerator crPlusStep()
    {
        PlusStepView.Show();
        while (PlusStepView.gameObject.activeSelf)
        {
            yield return null;
        }
        if (State == GameState.GameOver)
        {
            ShowGameFail();
        }
    }

    /// <summary>
    /// Five moves bought with coins: they count in the player's total of bought moves.
    /// </summary>
    public void UsePlusFive()
    {
        UserStatusManager.Instance.AddTotalPlusSteps(5);
    }

    public void AddPlusFiveCount()
    {
        nPlusFiveCount++;
    }

    public void AddHammerUseCount()
    {
        nHammerUseCount++;
    }

    public void AddCoinCount(int cost)
    {
        fTotalCoinCost += cost;
    }

    public void AddTotalIAP(float dollarPrice)
    {
        fTotalIAP += dollarPrice;
    }

    /// <summary>
    /// A battle item used is a round of play, though it costs no move.
    /// </summary>
    public void UseBattleItem()
    {
        Level.PlayerRoundCounter++;
    }

    /// <summary>
    /// Applies the boosters taken into this level (GameLevelManager.GoLevelItems) one after
    /// another, then calls onComplete. With bFromStock each costs one of the player's, but the one
    /// an ad gave for free (FreeGoLevelItem). The hammer (501) gives a free hammer, the bomb (502)
    /// pops the blocks around a random block, the extra moves (503) add PreItemMoves moves.
    /// </summary>
    public IEnumerator ExecutePreItems(Callback onComplete, bool bFromStock)
    {
        List<int> items = new List<int>(GameLevelManager.Instance.GoLevelItems);
        GameLevelManager.Instance.ClearLevelItem();
        foreach (int id in items)
        {
            if (id == GameLevelManager.Instance.FreeGoLevelItem)
            {
                GameLevelManager.Instance.FreeGoLevelItem = -1;
            }
            else if (bFromStock)
            {
                UserItemManager.Instance.TryRemoveItem(id, 1);
            }
            if (id == UserItemManager.preItem1)
            {
                bFreeHammer = true;
                CitrusEventManager.instance.Raise(new UpdateBattleItemEvent(UserItemManager.hammerId));
            }
            else if (id == UserItemManager.preItem2)
            {
                PuzzleSceneInstance scene = mScenes[0];
                int cx = UnityEngine.Random.Range(1, scene.Width - 1);
                int cy = UnityEngine.Random.Range(1, scene.Height - 1);
                for (int x = cx - 1; x <= cx + 1; x++)
                {
                    for (int y = cy - 1; y <= cy + 1; y++)
                    {
                        scene.GetBlockFromCoord(new Vector2(x, y)).StayingNode.PopSelf(false, PuzzlePoppingMethod.ElimitateType.PuzzleItem);
                    }
                }
            }
            else if (id == UserItemManager.preItem3)
            {
                AddMoveStep(-PreItemMoves);
            }
            yield return new WaitForSeconds(PreItemTime);
        }
        onComplete();
    }

    /// <summary>
    /// Plays the level again from the level-end view: views holding per-level content clear it,
    /// then the level starts anew.
    /// </summary>
    public void ResetGame()
    {
        CitrusEventManager.instance.Raise(new GameResetEvent());
        StartCoroutine(crRetryLevel(false));
    }

    /// <summary>
    /// Plays the level again from its start.
    /// </summary>
    public void ResetLevel()
    {
        StartCoroutine(crRetryLevel(true));
    }

    /// <summary>
    /// The cheat panel's next screen: every block of the boards gets a new node of the level's
    /// colours in place of its own, without scoring.
    /// </summary>
    public void ResetToNextBoard()
    {
        foreach (PuzzleSceneInstance scene in mScenes)
        {
            for (int x = 0; x < scene.Width; x++)
            {
                for (int y = 0; y < scene.Height; y++)
                {
                    PuzzleNodeInstance.NodeKey key = new PuzzleNodeInstance.NodeKey { Force = true };
                    key.Prop.Value = Level.Data.Colors[UnityEngine.Random.Range(0, Level.Data.Colors.Count)];
                    scene.GetBlockFromCoord(new Vector2(x, y)).ExecuteKey(key);
                }
            }
        }
    }

    /// <summary>
    /// Leaves the level for the menu. What b chooses is not told by the callers (the level-end
    /// view passes true).
    /// </summary>
    public void Quit(bool b = false)
    {
        StartCoroutine(crQuit());
    }

    /// <summary>
    /// Leaves the level for the loading scene; the last level just won first shows that every
    /// level is done, until the player closes that view.
    /// </summary>
    public IEnumerator crQuit()
    {
        if (Level.IsTargetMet() && Level.Id == GameLevelManager.Instance.GetLevelCount())
        {
            bool closed = false;
            LoadView<UIFinishAllLevelView>("Puzzle/FinishAllLevelView").ShowWithCallback(() => closed = true);
            while (!closed)
            {
                yield return null;
            }
        }
        yield return crReturnToLoading();
    }

    /// <summary>
    /// After a won level that asks for a rating: the rating prompt (prefab UI/Menu/RatingView),
    /// then, once the player has closed it, the level is left as crQuit does.
    /// </summary>
    public IEnumerator crRating()
    {
        UIRating view = LoadView<UIRating>("Menu/RatingView");
        view.CommonPopupShow();
        while (view.gameObject.activeSelf)
        {
            yield return null;
        }
        yield return crQuit();
    }

    /// <summary>
    /// Plays the level again from its start, when a life (for an event level, a medal) is there to
    /// start it, as the menu and the fail view check; else the lives view opens. What b chooses is
    /// not told by the callers.
    /// </summary>
    public IEnumerator crRetryLevel(bool b)
    {
        if (GameLevelManager.Instance.SpecialLevel > 0 ? UserStatusManager.Instance.GetChickTicket() <= 0
            : !UserStatusManager.Instance.HaveUnlimitedStamina() && UserItemManager.Instance.GetCount(GameConstant.StaminaItemID) < GameValueManager.Instance.GetValue((int)WaitMinEnum.StaminaCostAmount).Value)
        {
            ShowRestoreLifeView(null);
            yield break;
        }
        SceneManager.LoadScene("GameMain");
        yield break;
    }

    /// <summary>
    /// Back to the loading scene and its menu. An event level left unwon keeps the medal its start
    /// took; if that was the last, the event starts again from its first stage once the wait for
    /// new medals is over.
    /// </summary>
    public IEnumerator crReturnToLoading()
    {
        if (GameLevelManager.Instance.SpecialLevel > 0 && !Level.IsTargetMet() && UserStatusManager.Instance.GetChickTicket() <= 0)
        {
            UserStatusManager.Instance.SetChickProgress(0);
        }
        SceneManager.LoadScene("GameInitLoading");
        yield break;
    }

    /// <summary>
    /// The pause view wakes (its Start runs) a frame before it shows.
    /// </summary>
    public void ShowPauseView()
    {
        PauseView.gameObject.SetActive(true);
        UnityTimer.Start(this, 0f, PauseView.Show);
    }

    /// <summary>
    /// Asks whether to leave the level early; yes quits, no plays on.
    /// </summary>
    public void ShowLeaveConfirmationView()
    {
        Transform view = PoolManager.Spawn("ConfirmationView", Vector3.zero, Quaternion.identity);
        view.SetParent(transform, false);
        view.GetComponent<UIConfirmation>().SetupInformation("Leave the level? The life it took is lost.", () => StartCoroutine(crQuit()), 0);
        view.GetComponent<UIConfirmation>().CommonPopupShow();
    }

    /// <summary>
    /// The level is lost: the fail view (prefab UI/Puzzle/FailView) offers a retry.
    /// </summary>
    public void ShowGameFail()
    {
        LoadView<UIFailView>("Puzzle/FailView").Show();
    }

    /// <summary>
    /// The level is won: saves the cleared level, its stars and score, and shows the level-end
    /// view (prefab UI/Puzzle/GameEndView). Each time the stars of all levels fill another 15, the
    /// view spins the board for a reward, given here. An event level won gives back the medal its
    /// start took and moves the event on a stage, which the view shows; the levels are left alone.
    /// </summary>
    public void ShowGameWin()
    {
        UserLevelData levels = UserDataManager.Instance.LevelDataSave;
        int starsBefore = levels.GetLevelStarTotal();
        bool special = GameLevelManager.Instance.SpecialLevel > 0;
        bool oldScore = special || Level.Id <= UserStatusManager.Instance.GetClearedLevel();
        if (!oldScore)
        {
            UserStatusManager.Instance.SetClearedLevel(Level.Id);
            UserStatusManager.Instance.SaveData();
        }
        if (special)
        {
            UserStatusManager.Instance.SetChickTicket(UserStatusManager.Instance.GetChickTicket() + 1);
            UserStatusManager.Instance.SetChickProgress(UserStatusManager.Instance.GetChickProgress() + 1);
        }
        else
        {
            levels.SetLevelStarNum(Level.Id, Level.GetStarsNum());
            levels.SetLevelScores(Level.Id, Level.GameScore);
        }
        GameDataTurnTable reward = null;
        if (levels.GetLevelStarTotal() / 15 > starsBefore / 15)
        {
            reward = GameTurnTableManager.Instance.findReward(GameTurnTableManager.SpinMode.Ads);
            if (reward.Reward != UserItemManager.infiniteId)
            {
                UserItemManager.Instance.AddItem(reward.Reward, reward.Number, AnalysisConstant.ETrigger.SpinReward.ToString());
            }
            else
            {
                UserStatusManager.Instance.AddUnlimited(reward.Number * 60);
            }
        }
        UIPuzzleGameEnd view = LoadView<UIPuzzleGameEnd>("Puzzle/GameEndView");
        view.SetWin(true, Level.GameScore, reward, Level.GetStarsNum(), oldScore);
        if (special)
        {
            view.levelNum.text = UserStatusManager.Instance.GetChickProgress().ToString();
        }
        view.Show();
    }

    /// <summary>
    /// Offers the booster of index extraItemIndex (0 to 2) for a rewarded ad (prefab
    /// UI/Puzzle/FreeBoosterView).
    /// </summary>
    public void ShowFreeBoosterView(int extraItemIndex)
    {
        if (mFreeBoosterView == null)
        {
            mFreeBoosterView = LoadView<UIFreeBoosterView>("Puzzle/FreeBoosterView");
        }
        mFreeBoosterView.Setup(extraItemIndex);
        mFreeBoosterView.Show();
    }

    /// <summary>
    /// The lives popup, e.g. when a retry finds too few lives; its ad offer is left out once
    /// refused in this level. location is what a purchase there reports.
    /// </summary>
    public void ShowRestoreLifeView(string location)
    {
        UIRestoreLifeView view = SpawnView<UIRestoreLifeView>("RestoreLifeView");
        view.CommonPopupShow();
        view.Setup(!bRefuseRestoreByAd);
        view.SetLocation(location);
    }

    public void ShowFriendHelpView(UIFriendHelpView.FriendHelpMode mode, int index)
    {
        UIFriendHelpView view = SpawnView<UIFriendHelpView>("FriendHelpView");
        view.UpdateWithMode(mode, index);
        view.CommonPopupShow();
    }

    /// <summary>
    /// The lives view asks friends for lives.
    /// </summary>
    void OnShowAskForStaminaEvent(ShowAskForStaminaEvent e)
    {
        ShowFriendHelpView(UIFriendHelpView.FriendHelpMode.AskForStamina, 0);
    }

    /// <summary>
    /// The fail view has moved in.
    /// </summary>
    public void PlayLoseSound()
    {
        GameSoundManager.Instance.PlaySFX(SFXLoseName);
    }

    /// <summary>
    /// Reports the lost level's end: its time, coins spent, rounds and whether items were used.
    /// </summary>
    public void AnalysisLevelEnd()
    {
        AppsFlyerTrackerManager.TrackAFLevelGameEnd(Time.time - mStartTime, 0, (int)fTotalCoinCost, AnalysisConstant.EGameResult.Fail,
            Level.Id > UserStatusManager.Instance.GetClearedLevel(), nHammerUseCount > 0, Level.PlayerRoundCounter);
    }
}
