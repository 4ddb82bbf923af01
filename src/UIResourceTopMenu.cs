/*
 * Keeps the top resource bar in step with the diamond count. It listens for four events while
 * enabled. A gift-gaining event with targetId 1 flies an object into the diamond icon, credits the
 * diamonds when the scale tween ends, then raises ResourceUpdateEvent, which refreshes the text
 * here. A refill-life event replays an effect only if bWillShowEffect was set beforehand.
 */
using UnityEngine;
using UnityEngine.UI;
using PelviRio;
using DG.Tweening;

public class ResourceUpdateEvent : CitrusGameEvent
{
    public ResourceUpdateEvent()
    {

    }
}

public class HiliteDiamondEvent : CitrusGameEvent
{
    public HiliteDiamondEvent()
    {

    }
}

public class RefillLifeEvent : CitrusGameEvent
{
    public RefillLifeEvent()
    {
    }
}

/// <summary>
/// Carries everything the fly-in animation needs. count is credited only when the animation
/// finishes, and a count of 0 or less only animates.
/// </summary>
public class PlayMapGiftGainingEvent : CitrusGameEvent
{
    public GameObject flyingObject;
    public int targetId;
    public float duration;
    public int count;
    public float jump;
    public Ease easeType;
    public bool isVertical;

    public PlayMapGiftGainingEvent(GameObject o, int id, float d, int c, float j, Ease t = Ease.OutQuad, bool isVert = false)
    {
        flyingObject = o;
        targetId = id;
        duration = d;
        count = c;
        jump = j;
        easeType = t;
        isVertical = isVert;
    }
}

public class UIResourceTopMenu : MonoBehaviour 
{
    public Transform diamond;
    public GameObject diamondIcon;
    public GameObject diamondVSpace;
    public GameObject onSale;
    public GameObject fillLifeEffect;

    /// <summary>
    /// Set by another view just before RefillLifeEvent is raised. OnRefillLifeEvent clears it, so
    /// the effect plays once per request.
    /// </summary>
    [HideInInspector]
    public bool bWillShowEffect;

	// Use this for initialization
	void Start () 
	{
        bWillShowEffect = false;
        UpdateText();
	}
	
	// Update is called once per frame
	void Update () 
	{
	}

    void OnEnable()
    {
        CitrusEventManager.instance.AddListener<ResourceUpdateEvent>(OnResourceUpdateEvent);
        CitrusEventManager.instance.AddListener<PlayMapGiftGainingEvent>(OnPlayMapGiftGainingEvent);
        CitrusEventManager.instance.AddListener<HiliteDiamondEvent>(OnHiliteDiamondEvent);
        CitrusEventManager.instance.AddListener<RefillLifeEvent>(OnRefillLifeEvent);
    }

    void OnDisable()
    {
        CitrusEventManager.instance.RemoveListener<ResourceUpdateEvent>(OnResourceUpdateEvent);
        CitrusEventManager.instance.RemoveListener<PlayMapGiftGainingEvent>(OnPlayMapGiftGainingEvent);
        CitrusEventManager.instance.RemoveListener<HiliteDiamondEvent>(OnHiliteDiamondEvent);
        CitrusEventManager.instance.RemoveListener<RefillLifeEvent>(OnRefillLifeEvent);

    }

    /// <summary>
    /// Only targetId 1 animates. Id 0 and any other id do nothing. Vertical mode parents the object
    /// under diamondVSpace and jumps to its origin. Otherwise it jumps to the icon's local position
    /// under diamond.
    /// </summary>
    void OnPlayMapGiftGainingEvent(PlayMapGiftGainingEvent e)
    {
        if (e.targetId == 0)
        {
        }
        else if (e.targetId == 1)
        {
            if (e.isVertical)
            {
                e.flyingObject.transform.SetParent(diamondVSpace.transform);
                e.flyingObject.transform.DOLocalJump(Vector3.zero, e.jump, 1, e.duration).SetEase(e.easeType);
            }
            else
            {
                e.flyingObject.transform.SetParent(diamond);
                e.flyingObject.transform.DOLocalJump(diamondIcon.transform.localPosition, e.jump, 1, e.duration).SetEase(e.easeType);
            }
            // The scale tween uses the same duration as the jump, so its completion marks the end
            // of the flight.
            e.flyingObject.transform.DOScale(diamondIcon.transform.localScale, e.duration).OnComplete(()=> 
            {
                // Diamonds are added only after landing, so the shown count rises as the object
                // arrives. ResourceUpdateEvent then reaches OnResourceUpdateEvent here and
                // refreshes the text.
                if (e.count > 0)
                {
                    UserItemManager.Instance.AddItem(UserItemManager.diamondId, e.count, AnalysisConstant.ETrigger.MapGiftGain.ToString());
                    CitrusEventManager.instance.Raise(new ResourceUpdateEvent());
                }
                diamondIcon.GetComponent<Animator>().SetTrigger("bShrink");
                Destroy(e.flyingObject);
            });
        }
    }

    void OnHiliteDiamondEvent(HiliteDiamondEvent e)
    {
        UnityScene.GetCurrentScene().HiliteObject(diamond.gameObject, false, 0, false);
    }

    void OnResourceUpdateEvent(ResourceUpdateEvent e)
    {
        UpdateText();
    }

    void OnRefillLifeEvent(RefillLifeEvent e)
    {
        if (bWillShowEffect)
        {
            // Turning it off and then on restarts the effect even if it is still active from an
            // earlier play.
            fillLifeEffect.SetActive(false);
            fillLifeEffect.SetActive(true);
        }
        bWillShowEffect = false;
    }

    void UpdateText()
    {
        // Both purchase counters must be nonzero to hide the on-sale badge. If either is 0, the
        // badge shows.
        UIUtility.SetText(diamond, GameUtility.TransformToShorterForm(UserItemManager.Instance.GetCount(UserItemManager.diamondId)));

        onSale.SetActive(UserStatusManager.Instance.GetDavinciPurchase() == 0 || UserStatusManager.Instance.GetHotDealPurchase() == 0);
    }

    public void AddGold()
    {
        GameMenuMain.Instance.ShowGoldView();
    }

    public void AddDiamond()
    {
        // Sets the diamond status before the diamond view opens, so that view sees why it was
        // opened.
        UserStatusManager.currentDiamondStatus = UserStatusManager.DiamondStatus.buy_gems;
        GameMenuMain.Instance.ShowDiamondView(false);
    }
}
