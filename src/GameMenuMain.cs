using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using PelviRio;

/// <summary>
/// Main of the map scene: the planets and worlds, the map's heads-up display and the popups
/// opened from them.
/// </summary>
public class GameMenuMain : UnitySceneWithCommonPopups
{
    static GameMenuMain mSelf;

    public static GameMenuMain Instance
    {
        get
        {
            if (mSelf == null)
            {
                mSelf = GameObject.FindObjectOfType<GameMenuMain>();
            }
            return mSelf;
        }
    }

    /// <summary>
    /// The planet index view.
    /// </summary>
    public GameObject PlanetIndex;

    public UIMapHud mapHud;

    /// <summary>
    /// The layer the popups of the map open on.
    /// </summary>
    public Transform root;

    /// <summary>
    /// The cloud that covers the map while a world opens.
    /// </summary>
    public Animator transitionCloud;

    /// <summary>
    /// Set while the player's icon moves on the map.
    /// </summary>
    [HideInInspector]
    public bool bLockScreen;

    /// <summary>
    /// Set when the claw machine was opened from its popup window.
    /// </summary>
    [HideInInspector]
    public bool bPressClawMachinePopup;

    /// <summary>
    /// The map's gifts; a gift's Id is the level it stands by.
    /// </summary>
    const string MapRewardSchema = "MapReward";

    GameObject mWorldView;
    GameObject mGiftPackageView;
    GameObject mFeedbackView;
    GameObject mFriendHelpView;
    GameObject mDiamondView;
    GameObject mGoldView;
    GameObject mCommonPopupView;

    protected override void Awake()
    {
        base.Awake();
        CurrentSceneType = SceneType.GameMainMenu;
    }

    void OnEnable()
    {
        CitrusEventManager.instance.AddListener<ShowMessageEvent>(OnShowMessageEvent);
        CitrusEventManager.instance.AddListener<ShowDiamondEvent>(OnShowDiamondEvent);
        CitrusEventManager.instance.AddListener<MapRewardCollectEvent>(OnMapRewardCollectEvent);
    }

    void OnDisable()
    {
        CitrusEventManager.instance.RemoveListener<ShowMessageEvent>(OnShowMessageEvent);
        CitrusEventManager.instance.RemoveListener<ShowDiamondEvent>(OnShowDiamondEvent);
        CitrusEventManager.instance.RemoveListener<MapRewardCollectEvent>(OnMapRewardCollectEvent);
    }

    void OnShowMessageEvent(ShowMessageEvent e)
    {
        Spawn(ref mCommonPopupView, "CommonPopUpView").GetComponent<UICommonPopup>().ShowText(e.message, e.extra);
    }

    void OnShowDiamondEvent(ShowDiamondEvent e)
    {
        ShowDiamondView(false);
    }

    /// <summary>
    /// The gift has flown to the top menu: its view goes.
    /// </summary>
    void OnMapRewardCollectEvent(MapRewardCollectEvent e)
    {
        Destroy(mGiftPackageView);
    }

    /// <summary>
    /// The view made from the prefab at path, made once on the popup layer.
    /// </summary>
    GameObject Load(ref GameObject view, string path)
    {
        if (view == null)
        {
            view = GameAssetManager.LoadGameObject(path);
            view.transform.SetParent(root, false);
        }
        return view;
    }

    /// <summary>
    /// The pooled view of that name, spawned on the popup layer unless it is still out.
    /// </summary>
    GameObject Spawn(ref GameObject view, string name)
    {
        if (view == null || !PoolBoss.IsActive(view))
        {
            view = PoolManager.Spawn(name, Vector3.zero, Quaternion.identity).gameObject;
            view.transform.SetParent(root, false);
        }
        return view;
    }

    /// <summary>
    /// Whether a player who has cleared clearedLevel must unlock the next world to go on: the
    /// planet where play goes on is locked, by the rule of UIPlanet.
    /// </summary>
    public bool NeedUnlockEnteringMap(int clearedLevel)
    {
        int planet = GameLevelManager.Instance.ChangeLevelToPlanet(clearedLevel);
        return GameLevelManager.Instance.MaxWorldOnPlanet(planet - 1) >= UserStatusManager.Instance.GetUnlockWorld() + 3;
    }

    public void PlayTransitionCloud()
    {
        transitionCloud.SetTrigger("Play");
    }

    /// <summary>
    /// Opens the world of planet index: the gifts of the levels on it, each a button named
    /// "Gift" and its Id.
    /// </summary>
    public void ShowWorldWithIndex(int index)
    {
        GameObject world = Load(ref mWorldView, "UI/Map/WorldView");
        world.SetActive(true);
        foreach (GameDataMapReward reward in GDEDataManagerEx.GetRecords<GameDataMapReward>(MapRewardSchema))
        {
            GameObject gift = world.transform.Find("Gift" + reward.Id).gameObject;
            gift.SetActive(GameLevelManager.Instance.ChangeLevelToPlanet(reward.Id - 1) == index);
            Button button = gift.GetComponent<Button>();
            button.onClick.RemoveAllListeners();
            button.onClick.AddListener(() => ShowMapGift(reward));
        }
    }

    /// <summary>
    /// Opens a gift of the map; a gift already collected is refused.
    /// </summary>
    void ShowMapGift(GameDataMapReward reward)
    {
        if (UserStatusManager.Instance.GetMapRewardCollection().Contains(reward.Id))
        {
            CitrusEventManager.instance.Raise(new ShowMessageEvent("Map_Gift_Collected"));
            return;
        }
        mGiftPackageView = GameAssetManager.LoadGameObject("UI/Map/GiftPackageView");
        mGiftPackageView.transform.SetParent(root, false);
        mGiftPackageView.GetComponent<UIGiftPackageView>().ShowMapReward(reward, null);
    }

    /// <summary>
    /// Opens the view for unlocking the world after level: friends are asked to unlock it.
    /// </summary>
    public void ShowUnlockWorldView(int level)
    {
        ShowFriendHelpView(UIFriendHelpView.FriendHelpMode.AskForUnlockWorld, level);
    }

    /// <summary>
    /// bFlag shows the shop without the fade behind it.
    /// </summary>
    public void ShowDiamondView(bool bFlag)
    {
        Spawn(ref mDiamondView, "DiamondView").GetComponent<UIDiamondView>().CommonPopupShow(bFlag);
        BIUtility.Instance.LinkIAP();
    }

    public void ShowGoldView()
    {
        Spawn(ref mGoldView, "GoldView").GetComponent<UIDiamondView>().CommonPopupShow();
    }

    public void ShowFeedback()
    {
        Load(ref mFeedbackView, "UI/Menu/FeedbackView").GetComponent<UIFeedback>().Show();
    }

    /// <summary>
    /// bNoFade shows the view without the fade behind it.
    /// </summary>
    public void ShowFriendHelpView(UIFriendHelpView.FriendHelpMode mode, int index, bool bNoFade = false)
    {
        UIFriendHelpView view = Spawn(ref mFriendHelpView, "FriendHelpView").GetComponent<UIFriendHelpView>();
        view.UpdateWithMode(mode, index);
        view.CommonPopupShow(bNoFade);
    }

    /// <summary>
    /// Goes on with the map's sequence of windows once a window has closed: the next frame, a
    /// player who must unlock the next world to go on is asked to, as by a tap on its planet;
    /// bFlag shows that view without the fade behind it.
    /// </summary>
    public IEnumerator crProcessWindowPostClose(bool bFlag)
    {
        yield return null;
        int cleared = UserStatusManager.Instance.GetClearedLevel();
        if (NeedUnlockEnteringMap(cleared))
        {
            int planet = GameLevelManager.Instance.ChangeLevelToPlanet(cleared);
            ShowFriendHelpView(UIFriendHelpView.FriendHelpMode.AskForUnlockWorld, GameLevelManager.Instance.MaxWorldOnPlanet(planet - 1) - 2, bFlag);
        }
    }
}
