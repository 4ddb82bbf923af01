/*
 * Drives the puzzle HUD during a level. Awake adjusts the layout for tall screens and banners,
 * caches the animator and the hammer item, and shows the sun and score slot only on special level
 * 1. While the component is enabled, it listens for overlay events, which set the HideAll, HideTop
 * and HideBottom animator flags, and for move updates. Once five or fewer moves remain, a move
 * update shows the last-moves dog and then, after a timer, decides from the rewarded-ad config
 * whether to show the bonus package. Clicking the package picks a booster by weighted random
 * choice, only once, and asks GameMain to show it.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.UI;
using PelviRio;

public class MoveUpdateEvent : CitrusGameEvent
{
}

public class UIPuzzleHub : MonoBehaviour
{
    /// <summary>
    /// Config key shared by CanWatchAd and OnClickPackage to read the same rewarded-ad settings.
    /// </summary>
    public const string REWARD_STRING = "package_video";
    public GameObject puzzleBottom;
    public List<RectTransform> locators;
    public List<RectTransform> coLocators;
    public RectTransform CharLocator;
    public GameObject Character;

    public GameObject pauseButton;
    public GameObject puzzleCounter;

    [SerializeField]
    GameObject Tube;

    [SerializeField]
    Animator HammerAnimator;
    PuzzleItemItem Hammer;

    public ImageFontSetter LevelNumber;

    [SerializeField]
    GameObject ScoreSlot;

    public RectTransform topBG;
    public List<RectTransform> topParts;
    public List<RectTransform> fullMoveParts;
    public List<RectTransform> partMoveParts;
    public List<RectTransform> scaleParts;

    public GameObject sun;

    public Animator LevelBonus;
    public Animator LastFiveDog;

    /// <summary>
    /// Set to -1 until OnClickPackage picks an index, then kept, so later clicks open the same
    /// booster.
    /// </summary>
    private int _extraItemIndex = -1;

    private void Awake()
    {
        float addSize = 0;
        // The float casts keep the ratio from being truncated: 2400x1080 gives 2.22, which is
        // above 2.1, so the top background grows by 65 and each top part moves down 65; 1920x1080
        // gives 1.78 and leaves the layout unchanged.
        if ((float)(Screen.height)/(float)(Screen.width) > 2.1f) {
            addSize = 65;
            topBG.sizeDelta = new Vector2(topBG.sizeDelta.x, topBG.sizeDelta.y + addSize);
            for(int i = 0; i < topParts.Count; ++i)
            {
                topParts[i].anchoredPosition = new Vector2(topParts[i].anchoredPosition.x, topParts[i].anchoredPosition.y - addSize );
            }
            {
                var rt = pauseButton.transform.parent.GetComponent<RectTransform>();
                rt.anchoredPosition = new Vector2(526.8f, -2.7f);
            }
        }
        // addSize is above zero only when the tall-screen branch ran, so the hammer moves to (0,
        // 290) on tall screens or when a banner is present.
        if (GameLevelManager.Instance.HaveBanner || addSize > 0)
        {
            HammerAnimator.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 290);
        }

        // Awake runs before OnEnable, so mAnimator is already set when OnPuzzleEndEvent can first
        // be called.
        mAnimator = GetComponent<Animator>();

        // Update reads Hammer.bCanUse every frame, so HammerAnimator needs a PuzzleItemItem among
        // its children.
        Hammer = HammerAnimator.GetComponentInChildren<PuzzleItemItem>();

        sun.SetActive(GameLevelManager.Instance.SpecialLevel == 1);
        ScoreSlot.SetActive(GameLevelManager.Instance.SpecialLevel == 1);
    }
    
    private void OnEnable()
    {
        // These listeners are removed again in OnDisable, so the events are only handled while the
        // HUD is active.
        CitrusEventManager.instance.AddListener<PuzzleOverlayShowEvent>(OnPuzzleEndEvent);
        CitrusEventManager.instance.AddListener<MoveUpdateEvent>(OnMoveUpdateEvent);
    }

    private void OnDisable()
    {
        CitrusEventManager.instance.RemoveListener<PuzzleOverlayShowEvent>(OnPuzzleEndEvent);
        CitrusEventManager.instance.RemoveListener<MoveUpdateEvent>(OnMoveUpdateEvent);
    }

    private void Update()
    {
        if (HammerAnimator != null && GameMain.Instance.Level != null)
        {
            // The flag is recomputed every frame and turns off as soon as the game leaves Running,
            // more than 5 moves remain, or the hammer cannot be used.
            HammerAnimator.SetBool("IsDither", GameMain.Instance.State == GameMain.GameState.Running
                                              && GameMain.Instance.Level.GetLimitCounter(GameMain.LimitType.Move) <= 5
                                              && Hammer.bCanUse);
        }
    }

    Animator mAnimator;

    private void OnPuzzleEndEvent(PuzzleOverlayShowEvent e)
    {
        // Show clears all three flags, but a hide sets just one flag and clears none. So HideTop
        // followed by HideBottom leaves both flags set until a Show event, and a hide with neither
        // flag changes nothing.
        if(e.Show)
        {
            mAnimator.SetBool("HideAll", false);
            mAnimator.SetBool("HideBottom", false);
            mAnimator.SetBool("HideTop", false);
        }
        else
        {
            if(e.HideBottom && e.HideTop)
            {
                mAnimator.SetBool("HideAll", true);
            }
            else if(e.HideTop)
            {
                mAnimator.SetBool("HideTop", true);
            }
            else if(e.HideBottom)
            {
                mAnimator.SetBool("HideBottom", true);
            }
        }
    }

    public void ResetGame()
    {
        GameMain.Instance.ResetGame();
    }

    public void NextLevle()
    {

    }

    public void QuitLevel()
    {
        GameMain.Instance.Quit();
    }

    public void ShowPauseView()
    {
        // Pausing is blocked whenever GameMain reports that the player may not pause.
        if (!GameMain.Instance.CanPlayerPause())
        {
            return;
        }
        
        GameMain.Instance.ShowPauseView();
    }

    public void ShowBottomView(bool b)
    {
        puzzleBottom.SetActive(b);
    }

    public void BottomHideFinish()
    {
        GameMain.Instance.ShowGameFail();
    }
    
    /// <summary>
    /// Stays true once any check has allowed an ad, which keeps LevelBonus visible after later
    /// checks fail.
    /// </summary>
    private bool _hasGotAd = false;

    private bool CanWatchAd()
    {
        // Checks run in this order, each one able to return false: the current level is the last
        // bonus level, "open" is 0, the ad count has reached maxTimes (default 5), the cooldown is
        // still running, and finally whether a rewarded ad is available. Config fields that are
        // missing keep their defaults.
        if (GameMain.Instance.Level.Id == UserStatusManager.Instance.GetLastBonusLevel())
        {
            return false;
        }

        JSONObject config = AdsUtility.Instance.GetAdsConfig(REWARD_STRING);
        int p = 1;
        if (config.HasField("open"))
        {
            p = (int) config.GetField("open").n;
        }
        if (p == 0)
        {
            return false;
        }

        int maxTimes = 5;
        if (config.HasField("maxTimes"))
        {
            maxTimes = (int) config.GetField("maxTimes").n;
        }
        long times = UserStatusManager.Instance.GetAdFreePackageTime();
        if (times >= maxTimes)
        {
            return false;
        }

        int cdSeconds = 120;
        if (config.HasField("cdSeconds"))
        {
            cdSeconds = (int) config.GetField("cdSeconds").n;
        }

        long tick = UserStatusManager.Instance.GetAdFreePackageTick();
        // The stored value is treated as absolute DateTime ticks, and adding cdSeconds gives the
        // end of the cooldown. For example, a last use at 10:00:00 with 120 seconds ends at
        // 10:02:00, so a check at 10:01:30 leaves 30 s and returns false.
        DateTime t = DateTime.MinValue;
        t = t.AddTicks(tick);
        t = t.AddSeconds(cdSeconds);
        TimeSpan span = t - UnbiasedTime.Instance.Now();
        if (span.TotalSeconds > 0)
        {
            return false;
        }

        return AdsUtility.Instance.HaveRewarded();
    }


    private void OnMoveUpdateEvent(MoveUpdateEvent e)
    {
        // Only a running level with five or fewer moves left reacts to move updates.
        if (GameMain.Instance.Level != null
            && GameMain.Instance.State == GameMain.GameState.Running
            && GameMain.Instance.Level.GetLimitCounter(GameMain.LimitType.Move) <= 5)
        {
            float delay = 0;
            // The first time the dog appears, the bonus check waits for a delay of 2; later
            // updates use a delay of 0.
            if (!LastFiveDog.gameObject.activeSelf)
            {
                LastFiveDog.gameObject.SetActive(true);
                delay = 2;
            }
            
            Singleton<UnityTimer>.Instance.StartTimer(delay,
            () =>
            {
                // The bonus package is considered only from level Id 5 upward.
                if (LevelBonus != null && GameMain.Instance.Level.Id >= 5)
                {
                    bool ad = CanWatchAd();
                    _hasGotAd = _hasGotAd ? _hasGotAd : ad;
                    // Visibility follows the sticky _hasGotAd, while the "In" flag follows the
                    // current check, so a package that has already appeared stays visible even
                    // when "In" is false.
                    LevelBonus.gameObject.SetActive(_hasGotAd);
                    LevelBonus.SetBool("In", ad);
                }
            });
        }
    }
    
    public void OnClickPackage()
    {
        if (GameMain.Instance.CanPlayerClick())
        {
            // With the default weights 40/40/20, Random.Range returns 0 to 99 because the upper
            // bound is excluded: 0–39 picks 0, 40–79 picks 1, and 80–99 picks 2.
            if (_extraItemIndex < 0)
            {
                JSONObject config = AdsUtility.Instance.GetAdsConfig(REWARD_STRING);

                int prop1 = 40;
                if (config.HasField("prop_1"))
                {
                    prop1 = (int) config.GetField("prop_1").n;
                }
                int prop2 = 40;
                if (config.HasField("prop_2"))
                {
                    prop2 = (int) config.GetField("prop_2").n;
                }
                int prop3 = 20;
                if (config.HasField("prop_3"))
                {
                    prop3 = (int) config.GetField("prop_3").n;
                }

                int p = UnityEngine.Random.Range(0, prop1 + prop2 + prop3);
                if (p < prop1)
                {
                    _extraItemIndex = 0;
                }
                else if (p < prop1 + prop2)
                {
                    _extraItemIndex = 1;
                }
                else
                {
                    _extraItemIndex = 2;
                }
            }
            GameMain.Instance.ShowFreeBoosterView(_extraItemIndex);
        }
    }
}
