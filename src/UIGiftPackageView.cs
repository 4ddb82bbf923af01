/*
 * Opens a map gift package. ShowMapReward marks the reward collected, fills the image slots,
 * grants lives at once and shows the view, keeping the close button off until the gift animation's
 * playing flag drops. Close sends each life or coin icon flying out through
 * PlayMapGiftGainingEvent, plays the close animation and fades the backdrop. It then raises
 * MapRewardCollectEvent once the flight time has passed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;

using PelviRio;

public class UIGiftPackageView : UIMoveAnimationView
{
    public GameObject animationGroup;
    public GameObject fading;


    /// <summary>
    /// Taken from animationGroup in ShowMapReward; its playing flag gates the close button.
    /// </summary>
    UIGiftAnimation giftAnimation;
    Image fakeImage;
    GameDataMapReward reward;

    [SerializeField] private string SFXFireName;
    [SerializeField] private float SFXFileDelay;

    public List<Image> giftImages;
    public List<Text> giftTexts;
    public List<Sprite> giftSprites;

    const float PreAnimDuration = 1f;
    const float PostAnimDuration = 1f;

    // the approximate location as the package was shot out.
    const float AnimationJump = -500f;

    /// <summary>
    /// True from ShowMapReward until MapRewardCollectEvent is raised when a gift contains lives;
    /// read through HaveLife.
    /// </summary>
    private bool haveLife = false;

    void Start()
    {

    }

    void Update()
    {

    }

    public void ShowMapReward(GameDataMapReward mapReward, GameLevel level)
    {
        reward = mapReward;
        giftAnimation = animationGroup.GetComponent<UIGiftAnimation>();

        // The gift counts as collected once opened, so it is never given twice.
        UserStatusManager.Instance.GetMapRewardCollection().Add(reward.Id);
        UserStatusManager.Instance.SaveData();

        // The image slots as Close uses them: with two contents the first slot stays empty.
        int diffImage = reward.mapReward.Content.Count == 2 ? 1 : 0;
        for (int i = 0; i < giftImages.Count; i++)
        {
            // Slots outside the content range are hidden: two contents use slots 1 and 2, and
            // three use slots 0 to 2.
            giftImages[i].gameObject.SetActive(i >= diffImage && i - diffImage < reward.mapReward.Content.Count);
        }
        for (int i = 0; i < reward.mapReward.Content.Count; i++)
        {
            int type = reward.mapReward.Content[i];
            giftImages[i + diffImage].sprite = giftSprites[type];
            // Labels read as x followed by the amount, for example x3.
            giftTexts[i + diffImage].text = "x" + reward.mapReward.Count[i];
            // Coins (type 1) are added where they land on the top menu; lives (type 0) here.
            if (type == 0)
            {
                haveLife = true;
                UserItemManager.Instance.AddItem(UserItemManager.staminaId, reward.mapReward.Count[i], AnalysisConstant.ETrigger.MapGiftGain.ToString());
            }
        }

        fading.SetActive(true);
        // The backdrop button stays disabled until CheckAnimationFinished sees the animation end.
        fading.GetComponent<Button>().enabled = false;
        Show();
        StartCoroutine(CheckAnimationFinished());
    }

    IEnumerator CheckAnimationFinished()
    {
        // Polls once per frame.
        while (giftAnimation.IsAnimationPlaying())
        {
            yield return null;
        }

        fading.GetComponent<Button>().enabled = true;
    }

    public override void Close()
    {
        bool haveRewards = false;

        int diffImage = 0;	// index of list containig images including text(if items are 5, text is applied)
        if (reward.mapReward.Content.Count == 2)
            diffImage = 1;	// only lives are received(lives for two), there is no text.

		GameSoundManager.Instance.PlaySFX(GameSoundManager.Instance.earnDiamondSoundName);
        for (int i = 0; i < reward.mapReward.Content.Count; i++)
        {
            int type = reward.mapReward.Content[i];
            if (type == 0 || type == 1)
            {
                haveRewards = true;
                // The label is parented to its icon so it travels with it.
                giftTexts[i + diffImage].transform.SetParent(giftImages[i + diffImage].transform);

                CitrusEventManager.instance.Raise(new PlayMapGiftGainingEvent(giftImages[i + diffImage].gameObject, type, PostAnimDuration,
                    reward.mapReward.Count[i], AnimationJump, Ease.OutQuad));
            }
        }

        // The close trigger fires 0.1 s after the flights start.
        UnityTimer.Start(this, 0.1f, () =>
            {
                giftAnimation.GetComponent<Animator>().SetTrigger("bClose");
            });

        fading.GetComponent<Image>().DOFade(0, 0.5f).OnComplete(() =>
            {
                fading.SetActive(false);
            });

        // With flying icons, the collect event waits for their 1 s flight; otherwise it fires
        // after 0.5 s.
        if (haveRewards)
        {
            UnityTimer.Start(this, PostAnimDuration, () =>
                {
                    haveLife = false;
                    CitrusEventManager.instance.Raise(new MapRewardCollectEvent());
                });
        }
        else
        {
            UnityTimer.Start(this, 0.5f, () =>
                {
                    haveLife = false;
                    CitrusEventManager.instance.Raise(new MapRewardCollectEvent());
                });
        }
    }


	public bool HaveLife() {
		return haveLife;
	}
   
}
