using System;
using System.Collections;
using UnityEngine;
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

    public string SFXCharaSkillClickedName;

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
            throw new NotImplementedException();
        }
    }

    public UIPuzzlePallete UIPallete
    {
        get
        {
            throw new NotImplementedException();
        }
    }

    public UIPlusStepView PlusStepView
    {
        get
        {
            throw new NotImplementedException();
        }
    }

    public PuzzleScene GetScene(int index)
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Size of one block of the given board, in the board's local units.
    /// </summary>
    public Vector2 GetBlockSize(int sceneIndex)
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Parent for a pop effect of the given name.
    /// </summary>
    public Transform GetPopEffLayer(string effName)
    {
        throw new NotImplementedException();
    }

    public bool CanPlayerClick()
    {
        throw new NotImplementedException();
    }

    public bool CanPlayerPause()
    {
        throw new NotImplementedException();
    }

    public bool IsPicking()
    {
        throw new NotImplementedException();
    }

    public void EndPicking(PuzzleSkillAct act)
    {
        throw new NotImplementedException();
    }

    public bool HasFlyingNode()
    {
        throw new NotImplementedException();
    }

    public void LockGame(bool b)
    {
        throw new NotImplementedException();
    }

    public void UnLockGame(GameState state, bool b)
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Starts the pet's cast; x and y give the picked block's place on the board, about -1..1.
    /// </summary>
    public void OnPetSkillCasting(float x, float y)
    {
        throw new NotImplementedException();
    }

    public void DitherPan()
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Adds to the moves used, so a negative amount gives moves back.
    /// </summary>
    public void AddMoveStep(int step)
    {
        throw new NotImplementedException();
    }

    public void UsePlusFive()
    {
        throw new NotImplementedException();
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

    public void UseBattleItem()
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Applies the boosters chosen for this level, then calls onComplete.
    /// </summary>
    public IEnumerator ExecutePreItems(Callback onComplete, bool b)
    {
        throw new NotImplementedException();
    }

    public void ResetGame()
    {
        throw new NotImplementedException();
    }

    public void ResetLevel()
    {
        throw new NotImplementedException();
    }

    public void ResetToNextBoard()
    {
        throw new NotImplementedException();
    }

    public void Quit(bool b = false)
    {
        throw new NotImplementedException();
    }

    public IEnumerator crQuit()
    {
        throw new NotImplementedException();
    }

    public IEnumerator crRating()
    {
        throw new NotImplementedException();
    }

    public IEnumerator crRetryLevel(bool b)
    {
        throw new NotImplementedException();
    }

    public IEnumerator crReturnToLoading()
    {
        throw new NotImplementedException();
    }

    public void ShowPauseView()
    {
        throw new NotImplementedException();
    }

    public void ShowLeaveConfirmationView()
    {
        throw new NotImplementedException();
    }

    public void ShowGameFail()
    {
        throw new NotImplementedException();
    }

    public void ShowFreeBoosterView(int extraItemIndex)
    {
        throw new NotImplementedException();
    }

    public void ShowRestoreLifeView(string location)
    {
        throw new NotImplementedException();
    }

    public void ShowFriendHelpView(UIFriendHelpView.FriendHelpMode mode, int index)
    {
        throw new NotImplementedException();
    }

    public void PlayLoseSound()
    {
        throw new NotImplementedException();
    }

    public void AnalysisLevelEnd()
    {
        throw new NotImplementedException();
    }
}
