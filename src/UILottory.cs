/*
 * Runs the claw-machine prize screen. OnEnable subscribes to four events, decides whether the
 * tutorial draw is due and builds the view, with the buttons locked for the first second. A paid
 * draw spends the cached diamond price, or opens the diamond shop and retries once the shop
 * closes. A free draw records the claim and shows a rewarded ad, and the draw itself only runs
 * when ClawMachineVideoEvent arrives. StartLottory picks the prize, grants it, pays the exchange
 * value as skin coins and plays the result animation. Meanwhile one coroutine refreshes the
 * free-claim button every half second and another cycles the showcased pet character.
 */
using UnityEngine;
using System.Collections;
using PelviRio;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;
using I2.Loc;

/// <summary>
/// Handled by OnResetLottoryEvent, which shows the button group again and resets the animator.
/// </summary>
public class ResetLottoryEvent : CitrusGameEvent
{
	public ResetLottoryEvent()
	{
	}
}

/// <summary>
/// Handled by OnClawMachineVideoEvent, which runs the free draw; StartLottoryFree shows the ad but
/// leaves the draw to this event.
/// </summary>
public class ClawMachineVideoEvent : CitrusGameEvent
{
	public ClawMachineVideoEvent()
	{
	}
}

public class UILottory : MonoBehaviour
{
	const string REWARD_STRING = "clawMachine_video";
	public Animator anim;
    public Text PriceLabel;
    public Text CurrentDiamond;
	public GameObject FreeButton;
	public GameObject PaidButton;
	public GameObject DescGroup;
	public GameObject AllGroup;
	public GameObject TextGroup;
	public List<Button> Buttons;
    public GameObject NonFreeGroup;
    public GameObject FreeGroup;
	public GameObject Hand;
	public Text WaitingTime;
    public List<RectTransform> locators;

    public string SmallClipName;
    public string LargeClipName;

    public GameObject charAnchor;
    public Text charName;
    public Text charDesc;

    public Button leftArrow;
    public Button rightArrow;

    public Sprite BigPackageSprite;
    public Sprite SkillPackageSprite;
    public Sprite ItemPackageSprite;
    public Sprite DiamondPackageSprite;

    public Image PackageImage;

    private int currentCharId;
    private GameObject currentChar;
    private GameObject previousChar;

    private bool bPendingPurchase = false;
    private bool bShouldShowTutor = false;
	private bool bIsInTutorThisEntry = false;
    
    /// <summary>
    /// Price of one paid draw; -1 until SetUpView reads it from the game values, after which the
    /// stored price is reused on later entries.
    /// </summary>
    private int cost = -1;

	/// <summary>
	/// Written by UpdateAdsGroup every half second; true once the free-claim cooldown time has
	/// passed, and StartLottoryFree does nothing while it is false.
	/// </summary>
	private bool bAvailableInTime = false;

	void Update () 
	{
	    
	}

    void OnEnable()
	{
		CitrusEventManager.instance.AddListener<ResetLottoryEvent>(OnResetLottoryEvent);
		CitrusEventManager.instance.AddListener<ResourceUpdateEvent>(OnResourceUpdateEvent);
		CitrusEventManager.instance.AddListener<DiamondViewPostCloseEvent>(OnDiamondViewPostCloseEvent);
		CitrusEventManager.instance.AddListener<ClawMachineVideoEvent>(OnClawMachineVideoEvent);

        // The tutorial draw is due while the claw machine tutorial counter is below 1.
        // bShouldShowTutor is cleared after the first draw, while bIsInTutorThisEntry keeps the
        // value for the rest of this entry.
        bShouldShowTutor = (UserStatusManager.Instance.GetTutorials()[(int)GameTutorialManager.TutorialType.Claw_Machine] < 1);
		bIsInTutorThisEntry = bShouldShowTutor;
		SetUpView();

		ToggleButtons(false);
		// Buttons stay disabled for one second after opening; then they are enabled and the
		// tutorial check runs with the cleared level.
		UnityTimer.Start(this, 1.0f, delegate 
		{
			ToggleButtons(true);
			GameTutorialMain.Instance.CheckTutorialLottory(UserStatusManager.Instance.GetClearedLevel());
		});
	}

	void OnDisable()
	{
		CitrusEventManager.instance.RemoveListener<ResetLottoryEvent>(OnResetLottoryEvent);
		CitrusEventManager.instance.RemoveListener<ResourceUpdateEvent>(OnResourceUpdateEvent);
		CitrusEventManager.instance.RemoveListener<DiamondViewPostCloseEvent>(OnDiamondViewPostCloseEvent);
		CitrusEventManager.instance.RemoveListener<ClawMachineVideoEvent>(OnClawMachineVideoEvent);

        // currentChar was spawned by SetUpView in OnEnable; previousChar is non-null only while a
        // character slide is in progress.
        PoolManager.Despawn(currentChar.transform);
        if(previousChar != null)
        {
            PoolManager.Despawn(previousChar.transform);
        }
	}

    public void SetUpView()
    {
        ToggleButtonGroup(true);
        ToggleArrows(true);
        
        ResetAnim();

        if(cost <= 0)
        {
            cost = GameValueManager.Instance.GetValue((int)GameValueManager.GameValue.clawMachineOnePrice).Value;
        }

        PriceLabel.text = cost.ToString();

        SetDiamond();

        // Random.Range with ints excludes the upper bound, so the starting id runs from 1 to the
        // pet count inclusive.
        currentCharId = UnityEngine.Random.Range(1, GameSkillManager.Instance.GetPetCount() + 1);
        SetupChar(currentCharId);
        SetupCharText(currentCharId);

        StartCoroutine(UpdateAdsGroup());
        StartCoroutine(crAutoMoveChar());
    }
    
    public void CloseView()
    {
        GameTutorialMain.Instance.CheckIsTutorialBtn((int)GameTutorialBtnEnum.ClawMachine);
        ToggleButtons(false);
		UnityScene.GetCurrentSceneWithCommonPopups().ShowLottoryView(false);
    }
    
	public void StartLottoryPaid(bool bShowPopup = true)
	{
        GameTutorialMain.Instance.CheckIsTutorialBtn((int)GameTutorialBtnEnum.ClawMachine);
		int own = UserItemManager.Instance.GetCount((int)GameItemManager.ItemType.Diamond);
        // During the tutorial draw no diamonds are charged.
        if(bShouldShowTutor)
		{
		}
        else
        {
            if (own >= cost)
            {
                UserItemManager.Instance.TryRemoveItem((int)GameItemManager.ItemType.Diamond, cost, AnalysisConstant.ETrigger.Lottory.ToString());
            }
            else
            {
                // When short of diamonds with bShowPopup set, the shop opens and bPendingPurchase
                // makes OnDiamondViewPostCloseEvent call this again with false, so a second
                // shortfall just returns without reopening the shop.
                if (bShowPopup)
                {
                    bPendingPurchase = true;
                    UserStatusManager.currentDiamondStatus = UserStatusManager.DiamondStatus.lottory_buy;
                    CitrusEventManager.instance.Raise(new ShowDiamondEvent(false));
                }
                return;
            }
        }

        StartLottory(GameLottoryManager.LottoryType.Paid);
    }

    /// <summary>
    /// This records the free claim (count and cooldown start) and shows the ad. The draw itself
    /// begins when ClawMachineVideoEvent arrives.
    /// </summary>
    public void StartLottoryFree()
    {
		// Claims are refused until UpdateAdsGroup has seen the cooldown end; with no rewarded ad
		// loaded a message is shown and nothing is recorded.
		if(!bAvailableInTime) return;

		if(!AdsUtility.Instance.HaveRewarded())
		{
			CitrusEventManager.instance.Raise(new ShowMessageEvent("No_Ads_Available"));
			return;
		}

        // The claim count and cooldown start are saved before the ad is shown, so they stand even
        // if the draw event never arrives.
        UserStatusManager.Instance.SetClawMachinePopup(0);

        int freeClawCount = UserStatusManager.Instance.GetFreeClawCount();
        UserStatusManager.Instance.SetFreeClawCount(freeClawCount + 1);

		System.DateTime now = UnbiasedTime.Instance.Now();
		UserStatusManager.Instance.SetClawMachineTicks(now.Ticks);

		AdsUtility.Instance.TryToShowRewarded(REWARD_STRING, AdsUtility.AdLocation.ClawMachine);
    }

    private void StartLottory(GameLottoryManager.LottoryType type)
    {
        ResetAnim();
        ToggleButtonGroup(false);
        
        GameDataLottory data;
        // The tutorial draw uses entry 0 of LottoryDic instead of asking the manager for a draw.
        if(!bShouldShowTutor)
        {
            data = GameLottoryManager.Instance.StartLottory(type, true);
        }else
        {
            data = GameLottoryManager.Instance.LottoryDic[0] as GameDataLottory;
        }

        if(type == GameLottoryManager.LottoryType.Paid)
        {
            BIUtility.Instance.HaveLottoryPaid(data.Id, bShouldShowTutor);
        }
        else if(type == GameLottoryManager.LottoryType.Free)
        {
            // The free draw is logged as coming from the popup only in the main menu scene with
            // bPressClawMachinePopup set; every other case logs "default".
            if(UnityScene.GetCurrentScene().CurrentSceneType == UnityScene.SceneType.GameMainMenu && GameMenuMain.Instance.bPressClawMachinePopup)
            {
                BIUtility.Instance.WatchLottoryAds(data.Id, "popup_window");
                GameDebug.Log("start free lottory from popup");
            }
            else
            {
                BIUtility.Instance.WatchLottoryAds(data.Id, "default");
                GameDebug.Log("start free lottory from default");
            }
        }

        // The drawn reward id is stored before any item is granted.
        UserStatusManager.Instance.SetUnfinishedClawRewardId(data.Id);

        int duplicateItemExchange = 0;
        int duplicateItemType = 0;
        // RewardContent and RewardNumber are read in parallel, one reward per index. Every
        // exchange value is summed, and the nonzero item types fold into one code: the first type
        // seen is kept and a later different type turns it into 4, so types 2, 2 stay 2 while 2, 3
        // become 4.
        for(int i = 0; i < data.RewardContent.Count; i++)
        {
            int itemType;
            int changeValue = UserItemManager.Instance.TryToExchangeOrAdd(data.RewardContent[i], data.RewardNumber[i], out itemType);
            if (itemType != 0)
            {
                if (duplicateItemType == 0)
                {
                    duplicateItemType = itemType;                 
                }
                else if (duplicateItemType != itemType)
                {
                    duplicateItemType = 4;     
                }               
            }
            duplicateItemExchange += changeValue;
        }
        // The summed exchange value is paid as skin coins and recorded with the type code, except
        // on the tutorial draw, where nothing is paid.
        if(duplicateItemExchange > 0)
        {
            if (!bShouldShowTutor)
            {
                UserItemManager.Instance.AddItem(UserItemManager.skinCoinId, duplicateItemExchange, AnalysisConstant.ETrigger.Lottory.ToString());
                UserStatusManager.Instance.SetDuplicateItemExchange(duplicateItemExchange);
                UserStatusManager.Instance.SetDuplicateItemType(duplicateItemType);
            }
        }

		CitrusEventManager.instance.Raise(new ResourceUpdateEvent());

        // RewardType 1 plays the large clip and the Big animation; any other type plays the small
        // clip with a package sprite chosen by type (2 skill, 3 item, 4 diamond, anything else the
        // big package).
        if(data.RewardType == 1)
        {
            GameSoundManager.Instance.PlaySFX(LargeClipName);
            anim.SetTrigger("Big");
        }else
        {
            GameSoundManager.Instance.PlaySFX(SmallClipName);
            switch (data.RewardType)
            {
                case 2:
                    PackageImage.sprite = SkillPackageSprite;
                    break;
                case 3:
                    PackageImage.sprite = ItemPackageSprite;
                    break;
                case 4:
                    PackageImage.sprite = DiamondPackageSprite;
                    break;
                default:
                    PackageImage.sprite = BigPackageSprite;
                    break;
            }
            PackageImage.SetNativeSize();
            anim.SetTrigger("Small");
        }

        // Clearing the flag makes every later draw in this entry a normal one.
        bShouldShowTutor = false;
    }

    public void ResetAnim()
    {
        anim.SetTrigger("Reset");
    }
    
    public void ShowOverview()
    {
        UnityScene.GetCurrentSceneWithCommonPopups().ShowLottoryPreviewView();
    }

    public void ShowDiamond()
    {
        UserStatusManager.currentDiamondStatus = UserStatusManager.DiamondStatus.lottory_buy;
        CitrusEventManager.instance.Raise(new ShowDiamondEvent(false));
    }
    
	private void ToggleButtons(bool bOn)
	{
		for(int i = 0; i < Buttons.Count; i++)
		{
			Buttons[i].enabled = bOn;
		}
	}
    
    private void SetDiamond()
    {
        int own = UserItemManager.Instance.GetCount((int)GameItemManager.ItemType.Diamond);
        CurrentDiamond.text = GameUtility.TransformToShorterForm(own);
    }

    private void OnResetLottoryEvent(ResetLottoryEvent e)
    {
        ToggleButtonGroup(true);
        ResetAnim();
    }

    private void OnResourceUpdateEvent(ResourceUpdateEvent e)
    {
        SetDiamond();
    }

    private void OnDiamondViewPostCloseEvent(DiamondViewPostCloseEvent e)
    {
        if (bPendingPurchase)
        {
            StartLottoryPaid(false);
        }     
        // The flag is cleared whether or not a retry ran, so one shop visit allows at most one
        // retry.
        bPendingPurchase = false;
    }

	private void OnClawMachineVideoEvent(ClawMachineVideoEvent e)
	{
		StartLottory(GameLottoryManager.LottoryType.Free);
	}
    
    private IEnumerator UpdateAdsGroup()
    {
        // Evaluated once per pass: the free button shows only while free claims remain and no
        // tutorial draw is due, and it is hidden when the cooldown is over but no rewarded ad is
        // loaded.
        bool bHaveAds = GameLottoryManager.ClawMachineLeft() > 0 && !bShouldShowTutor;
		System.DateTime nextTime;
        {
			nextTime = GameLottoryManager.NextClawMachineSeconds(); 
			bAvailableInTime = nextTime.CompareTo(UnbiasedTime.Instance.Now()) <= 0;

			if(bHaveAds && bAvailableInTime && !AdsUtility.Instance.HaveRewarded())
			{
				bHaveAds = false;
			}

            FreeButton.SetActive(bHaveAds);
            TextGroup.SetActive(bHaveAds);
            // With the free button shown, the paid button shifts left to sit beside it; otherwise
            // it is centred.
            PaidButton.transform.localPosition = new Vector3(bHaveAds ? -232.5f : 0.0f, -608.2f, 0);

            if(bHaveAds)
            {
				// The pointing hand appears only when the claim is ready and this entry did not
				// start in the tutorial.
				Hand.SetActive(bAvailableInTime && !bIsInTutorThisEntry);

				if(bAvailableInTime)
				{
					WaitingTime.text = "Free";
				}else
				{
					// Only the Minutes and Seconds parts are printed, e.g. 4 min 9 s shows
					// "04:09".
					System.TimeSpan remainTime = nextTime - UnbiasedTime.Instance.Now();

					WaitingTime.text = string.Format("{0:00}", remainTime.Minutes) + ":" + string.Format("{0:00}", remainTime.Seconds);
				}
            }

            yield return new WaitForSeconds(0.5f);
        }

        // Each pass restarts the coroutine, so bHaveAds is recomputed every half second.
        StartCoroutine(UpdateAdsGroup());
    }

    private void ToggleButtonGroup(bool bShow)
    {
        AllGroup.SetActive(bShow);
     
        PaidButton.SetActive(bShow);

        // Hiding leaves FreeGroup and NonFreeGroup as they were; showing picks FreeGroup for the
        // tutorial and NonFreeGroup otherwise.
        if (bShow)
        {
            bool bTutor = bShouldShowTutor;
            FreeGroup.SetActive(bTutor);
            NonFreeGroup.SetActive(!bTutor);
        }
    }

    public bool IsInTutor()
    {
        return gameObject.activeSelf && bIsInTutorThisEntry;
    }

    public void CharMoveLeft()
    {
        // StopAllCoroutines also ends the half-second refresh and the pending auto-move, so the
        // refresh is restarted here and the move restarts the auto-move when it ends.
        StopAllCoroutines();
        StartCoroutine(UpdateAdsGroup());
        StartCoroutine(crMoveChar(true));
    }

    public void CharMoveRight()
    {
        StopAllCoroutines();
        StartCoroutine(UpdateAdsGroup());
        StartCoroutine(crMoveChar(false));
    }

    private void SetupChar(int charId)
    {
        currentChar = PoolManager.Spawn(GameSkillManager.Instance.GetCharPrefabNameById(charId), Vector3.zero, Quaternion.identity).gameObject;
        currentChar.transform.SetParent(charAnchor.transform, false);
        currentChar.transform.localScale = Vector3.one;
    }

    private void SetupCharText(int charId)
    {
        GameDataCharacterAlly data = GameSkillManager.Instance.LoadAlly(charId);
        charName.text = ScriptLocalization.Get(data.Name);

        GameDataSkill skill = GameSkillManager.Instance.LoadSkill(data.SkillId[0]);
        charDesc.text = ScriptLocalization.Get(skill.Desc);
    }

    /// <summary>
    /// Waits 10 seconds, then slides to the next character; crMoveChar starts this again at its
    /// end, so the showcase advances about every 11 seconds while no arrow is pressed.
    /// </summary>
    private IEnumerator crAutoMoveChar()
    {
        yield return new WaitForSeconds(10.0f);
        yield return StartCoroutine(crMoveChar());
    }

    private IEnumerator crMoveChar(bool bForward = true)
    {
        // Arrows stay disabled for the whole slide, so a second move cannot start before
        // previousChar is despawned.
        ToggleArrows(false);

        if(bForward)
        {
            ++currentCharId;
        }else
        {
            --currentCharId;
        }

        int totalPet = GameSkillManager.Instance.GetPetCount();
        // Wraps the id into 1..totalPet: with 5 pets, 6 becomes ((6+5-1)%5)+1 = 1 and 0 becomes
        // ((0+4)%5)+1 = 5.
        currentCharId = ((currentCharId + totalPet - 1) % totalPet) + 1;
    
        previousChar = currentChar;
        SetupChar(currentCharId);

        // Moving forward, the new character enters from x = -1 and the old one leaves to x = 1,
        // and moving back mirrors this; both tweens last one second, matching the wait below.
        if(bForward)
        {
            currentChar.transform.localPosition = new Vector3(-1.0f, 0.0f, 0.0f);
            yield return null;
            currentChar.transform.DOLocalMoveX(0.0f, 1.0f);
            previousChar.transform.DOLocalMoveX(1.0f, 1.0f);    
        }else
        {
            currentChar.transform.localPosition = new Vector3(1.0f, 0.0f, 0.0f);
            yield return null;

            currentChar.transform.DOLocalMoveX(0.0f, 1.0f);
            previousChar.transform.DOLocalMoveX(-1.0f, 1.0f);  
        }

        yield return new WaitForSeconds(1.0f);
        
        currentChar.GetComponent<CharacterAnimControll>().DoSelected();
        SetupCharText(currentCharId);
        PoolManager.Despawn(previousChar.transform);
        previousChar = null;

        ToggleArrows(true);
		StartCoroutine(crAutoMoveChar());
    }

    private void ToggleArrows(bool bOn)
    {
        leftArrow.enabled = bOn;
        rightArrow.enabled = bOn;
    }
}
