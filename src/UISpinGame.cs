/*
 * Drives a reward wheel panel. StartSpin turns the wheel from zero to the angle of the reward
 * index stored by SetupRewardIndex. FreeSpin asks for a rewarded ad, and a FreeSpinEvent picks an
 * Ads-mode reward, grants it, and turns the wheel again from where it last stopped. Both spin
 * paths swap the reward sprite, fire the Appear trigger and start a 0.5 s timer, after which
 * Update rotates the wheel over three seconds. OnFinishSpin then offers the free spin once, or
 * fires Hide. Event listeners exist only while the object is enabled.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using PelviRio;
using DG.Tweening;

public class UISpinGame : MonoBehaviour
{
	/// <summary>
	/// Key used both for the ads config lookup in CanWatchAd and for the rewarded ad request in
	/// FreeSpin.
	/// </summary>
	private const string REWARD_STRING = "retry_video";

    public Animator anim;

    public Button spinButton;

    public Button freeButton;

    public Button quitButton;

    public GameObject manualSpinPart;

    public Image rewardImage;

    public List<Sprite> rewardSprites;

    /// <summary>
    /// Wheel slot of the reward. It indexes both rewardSprites and CalculateOffsetAngle, so
    /// rewardSprites needs an entry for every slot used.
    /// </summary>
    private int rewardIndex;

    private UIPuzzleGameEnd winBoard;

    /// <summary>
    /// Start and target z angles that Update interpolates between. The previous target becomes the
    /// start of a free spin.
    /// </summary>
    private float startAngleOffset;

    private float finalAngleOffset;

    private bool bSpinning;

    /// <summary>
    /// Seconds into the current three-second rotation.
    /// </summary>
    private float totalSpinningTime;
    
    /// <summary>
    /// Set in FreeSpin and never cleared in this class, so OnFinishSpin offers the free spin button
    /// at most once for this instance.
    /// </summary>
    private bool bHaveWatchFree;
    
    // Use this for initialization
    void Start()
    {
        
    }

    void OnEnable()
    {
        // Registered here and removed in OnDisable, so a disabled panel ignores both events.
        CitrusEventManager.instance.AddListener<FreeSpinEvent> (OnFreeSpinEvent);
        CitrusEventManager.instance.AddListener<FreeSpinCloseEvent> (OnFreeSpinCloseEvent);
    }
    
    void OnDisable()
    {
	    CitrusEventManager.instance.RemoveListener<FreeSpinEvent> (OnFreeSpinEvent);
	    CitrusEventManager.instance.RemoveListener<FreeSpinCloseEvent> (OnFreeSpinCloseEvent);
    }

	void OnFreeSpinEvent(FreeSpinEvent e)
	{
		// The free spin continues from the angle where the previous spin stopped, instead of from
		// zero.
		startAngleOffset = finalAngleOffset;

		GameDataTurnTable config = GameTurnTableManager.Instance.findReward(GameTurnTableManager.SpinMode.Ads);

		// record current free reward record
		// 记录本次免费奖励记录
		BIUtility.Instance.GetSpinRewards(config.Reward, config.Number, "video_table");
		
		int rewardCount = config.Number;
		if (config.Reward != UserItemManager.infiniteId)
		{
			UserItemManager.Instance.AddItem(config.Reward, rewardCount, AnalysisConstant.ETrigger.SpinReward.ToString());
		}
		else
		{
			// For the infinite item, Number is multiplied by 60 before it goes to AddUnlimited,
			// e.g. 30 becomes 1800.
			UserStatusManager.Instance.AddUnlimited(rewardCount * 60);
		}

		rewardIndex = config.Id;

		finalAngleOffset = CalculateOffsetAngle(rewardIndex);
		
		// more than 180
		if (finalAngleOffset - startAngleOffset > 180)
		{
			finalAngleOffset -= 360;
		}

		if (finalAngleOffset - startAngleOffset <= -180)
		{
			finalAngleOffset += 360;
		}

		rewardImage.sprite = rewardSprites[rewardIndex];
		rewardImage.SetNativeSize();

		anim.SetTrigger("Appear");
		GameSoundManager.Instance.PlaySFX("Turntable_Spin");
		anim.ResetTrigger("RewardHide");

		spinButton.gameObject.SetActive(false);

		GameSoundManager.Instance.PlaySFX("sfx_treasurebox_open");

		if (winBoard != null)
		{
			winBoard.StartSpin();
		}

		// Update only starts rotating once this half-second timer sets bSpinning.
		PelviRio.Singleton<UnityTimer>.Instance.StartTimer(0.5f, ()=>
			{
				bSpinning = true;
			});
	}

	void OnFreeSpinCloseEvent(FreeSpinCloseEvent e)
	{
		Quit();
	}
    // Update is called once per frame
    void Update()
    {
        if (bSpinning)
        {
            totalSpinningTime += Time.deltaTime;

            // Clamping at 3 makes the last frame use ratio 1, so the wheel lands exactly on
            // finalAngleOffset.
            if (totalSpinningTime > 3f)
            {
                totalSpinningTime = 3f;
                bSpinning = false;
            }
            
            float ratio = totalSpinningTime / 3f;
            // Euler angles are lerped as plain numbers with no wrap-around, so the sign of final
            // minus start sets the turning direction.
            manualSpinPart.transform.localEulerAngles = Vector3.Lerp(new Vector3(0f, 0f, startAngleOffset), new Vector3(0f, 0f, finalAngleOffset), ratio);

            if (!bSpinning)
            {
                // Reset only after the final frame has been applied, so the next spin starts from
                // zero seconds.
                totalSpinningTime = 0;
            }
        }
    }

    /// <summary>
    /// Call before StartSpin. The board may be null, and both spin paths check for that.
    /// </summary>
    public void SetupRewardIndex(int index, UIPuzzleGameEnd board)
    {
        rewardIndex = index;
        winBoard = board;
    }

    public void StartSpin()
    {
        UPTraceAnalysisManager.TrackClickInteractionIcon(AnalysisConstant.EInteractionIcon.SpinGameSpin);
        AppsFlyerTrackerManager.TrackAFClickInteractionIcon(AnalysisConstant.EInteractionIcon.SpinGameSpin);

        // A manual spin always starts from angle zero.
        startAngleOffset = 0f;
        finalAngleOffset = CalculateOffsetAngle(rewardIndex);

        rewardImage.sprite = rewardSprites[rewardIndex];
        rewardImage.SetNativeSize();

        anim.SetTrigger("Appear");
        GameSoundManager.Instance.PlaySFX("Turntable_Spin");
        anim.ResetTrigger("RewardHide");

        spinButton.gameObject.SetActive(false);

        if (winBoard != null)
        {
            winBoard.StartSpin();
        }
        
        PelviRio.Singleton<UnityTimer>.Instance.StartTimer(0.5f, ()=>
        {
            bSpinning = true;
        });
    }

    public void FreeSpin()
    {
        UPTraceAnalysisManager.TrackClickInteractionIcon(AnalysisConstant.EInteractionIcon.SpinGameFreeSpin);
        AppsFlyerTrackerManager.TrackAFClickInteractionIcon(AnalysisConstant.EInteractionIcon.SpinGameFreeSpin);

        // Both buttons are hidden and the flag is set before the ad result is known.
        freeButton.gameObject.SetActive(false);
        quitButton.gameObject.SetActive(false);
        bHaveWatchFree = true;
        AdsUtility.Instance.TryToShowRewarded(REWARD_STRING, AdsUtility.AdLocation.FreeSpin);
    }

    public void Quit()
    {
        UPTraceAnalysisManager.TrackClickInteractionIcon(AnalysisConstant.EInteractionIcon.SpinGameQuit);
        AppsFlyerTrackerManager.TrackAFClickInteractionIcon(AnalysisConstant.EInteractionIcon.SpinGameQuit);

        // The Button components are disabled rather than hidden, so further taps can't fire Hide
        // again while the animation runs.
        freeButton.enabled = false;
        quitButton.enabled = false;
        
        anim.SetTrigger("Hide");
    }

    public void OnFinishQuit()
    {
        this.gameObject.SetActive(false);
    }

    public void OnFinishSpin()
    {
        // Shows the free spin and quit buttons only when an ad can be watched and none has been
        // used yet. Otherwise it hides the panel directly.
        if (CanWatchAd() && !bHaveWatchFree)
        {
            freeButton.gameObject.SetActive(true);
            quitButton.gameObject.SetActive(true);
        }

        else
        {
            anim.SetTrigger("Hide");
        }
    }

    #region show reward
    public void HideReward()
    {
        anim.SetTrigger("HideReward");
    }
    #endregion

    /// <summary>
    /// Maps a wheel slot to a z angle. Slots 0 to 6 are explicit, and any other value, including 7
    /// or a negative index, falls through to -90.
    /// </summary>
    private float CalculateOffsetAngle(int index)
    {
        if (index == 0)
        {
            return 90f;
        }
        if (index == 1)
        {
            return 135f;
        }
        if (index == 2)
        {
            // Evaluates to -135.
            return -45f - 90f;
        }
        if (index == 3)
        {
            return 180f;
        }
        if (index == 4)
        {
            return 0;
        }
        if (index == 5)
        {
            return 45f;
        }
        if (index == 6)
        {
            return -45f;
        }

        return -90f;
    }
    
    // SFX section
    public void ShowRewardSound()
    {
	    GameSoundManager.Instance.PlaySFX("Turntable_Reward");
		CitrusEventManager.instance.Raise(new ResourceUpdateEvent());
    }

    public void HideRewardSound()
    {
        GameSoundManager.Instance.PlaySFX("Turntable_Reward_Disappear");
    }
	
	private bool CanWatchAd()
	{
		// A missing "open" field counts as 1. Only an explicit 0 disables the ad, and after that
		// the result depends on HaveRewarded.
		JSONObject json = AdsUtility.Instance.GetAdsConfig(REWARD_STRING);
		int open = 1;
		if (json.HasField("open"))
		{
			open = (int)json.GetField("open").n;
		}
		if (open == 0)
		{
			return false;
		}

		return AdsUtility.Instance.HaveRewarded();
	}
}
