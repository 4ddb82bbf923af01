/*
 * A debug panel that lets a tester edit saved player state, drive the running level and send test
 * network requests from UI controls. ShowPanel creates the single instance from a prefab, keeps it
 * across scene loads and runs Init once to fill the item dropdown; later calls only reactivate it.
 * The input-field and dropdown handlers write into requestData and itemData, which OnSendRequest
 * and OnAddItem read later, so those fields must be set before the buttons are pressed. Most other
 * buttons call straight into the user status, item and level managers and, where the UI must
 * refresh, raise an event.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using PelviRio;
using static AnalysisConstant;
using System;
using I2.Loc;
using Facebook.Unity;

public class CheatPanelMain : MonoBehaviour
{
    /// <summary>
    /// Cached instance, set by ShowPanel or filled lazily by the Instance getter.
    /// </summary>
    static CheatPanelMain sSelf;
    public static CheatPanelMain Instance
    {
        get
        {
            // Only searches the scene when nothing is cached; FindObjectOfType returns null when
            // no panel exists, so Instance can be null.
            if (sSelf == null)
            {
                sSelf = FindObjectOfType<CheatPanelMain>();
            }
            return sSelf;
        }
    }

    public Dropdown cmdTypeDropdown;
    public Dropdown itemDropdown;
    /// <summary>
    /// Buttons under this object are enabled by Show only while a GameMain instance exists.
    /// </summary>
    public GameObject playingGroup;
    public bool showAllItems;
    /// <summary>
    /// Network tester on the same GameObject, fetched in Init; OnSetUDID and OnSendRequest depend
    /// on Init having run.
    /// </summary>
    private NetworkCmdUnitTest unitTest;
    [Serializable]
    public struct RequestStruct
    {
        public string UDID;
        public string friendUDID;
        public int levelId;
        public int score;
        public CmdType cmdType;
    }
    [Serializable]
    public struct ItemStruct
    {
        public int id;
        public int count;
    }
    

    /// <summary>
    /// Filled field by field by the input and dropdown handlers, then sent whole by OnSendRequest.
    /// </summary>
    public RequestStruct requestData;
    /// <summary>
    /// Item picked in the dropdown plus the amount from the count field; Init presets the count to
    /// 5000.
    /// </summary>
    public ItemStruct itemData;
    public List<InputField> UDIDInputs = new List<InputField>();
    public InputField LevelInput;
    public InputField SpecialLevelInput;
    public InputField StarInput;
    public InputField TeamInput;
    public InputField IAPInput;
    public InputField PackInput;

    /// <summary>
    /// Item ids kept in the same order as the dropdown options, so an option index maps straight to
    /// an id.
    /// </summary>
    private List<int> itemIds = new List<int>();

    void Start()
    {
    }

    public void Toggle()
    {
        if (gameObject.activeSelf)
        {
            gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Runs once, from ShowPanel, when the panel is first created.
    /// </summary>
    void Init()
    {
        unitTest = GetComponent<NetworkCmdUnitTest>();
        itemDropdown.ClearOptions();
        // Ids follow the item dictionary's key order, and the options below are added in that same
        // order so indices line up.
        itemIds.AddRange(GameItemManager.Instance.ItemDic.Keys);

        var options = new List<string>(itemIds.Count);
        foreach (var item in itemIds)
        {
            var gameItem = GameItemManager.Instance.GetItem(item);
            options.Add(gameItem.Desc);
        }
        itemDropdown.AddOptions(options);
        // Default amount used by OnAddItem until the count field is edited.
        itemData.count = 5000;
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// On first use creates the panel from the prefab and initialises it; otherwise it only
    /// reactivates the existing one.
    /// </summary>
    public static void ShowPanel(GameObject prefab)
    {
        if (!Instance)
        {
            var obj = Instantiate(prefab);
            sSelf = obj.GetComponent<CheatPanelMain>();
            // Keeps the panel object alive across scene loads, so the cached instance and its
            // entered values survive.
            DontDestroyOnLoad(Instance.gameObject);
            sSelf.Init();
        }
        else
        {
            sSelf.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Hides the panel without destroying it, so ShowPanel can bring it back with its state intact.
    /// </summary>
    public static void ClosePanel()
    {
        if (sSelf)
        {
            sSelf.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Shows the first child and enables the in-game buttons only while GameMain.Instance is set,
    /// since their handlers call into it.
    /// </summary>
    public void Show()
    {
        transform.GetChild(0).gameObject.SetActive(true);
        // Passing false skips inactive buttons, so they keep whatever interactable state they had.
        Button[] buttons= playingGroup.GetComponentsInChildren<Button>(false);
        foreach (Button button in buttons)
        {
            button.interactable = GameMain.Instance != null;
        }
    }

    public void Hidden()
    {
        transform.GetChild(0).gameObject.SetActive(false);
    }

    /// <summary>
    /// Deletes each listed save file by its save name, then clears Unity's cache of downloaded
    /// asset bundles.
    /// </summary>
    public void DeleteData()
    {
        ES2.Delete(UserItem.SaveName);
        ES2.Delete(UserKitchen.SaveName);
        ES2.Delete(UserRecipe.SaveName);
        ES2.Delete(UserStatus.SaveName);
        ES2.Delete(UserRandomTask.SaveName);
        ES2.Delete(UserLevelData.SaveName);
        ES2.Delete(UserAlly.SaveName);
        ES2.Delete(UserSocial.SaveName);
        ES2.Delete(UserShop.SaveName);
        ES2.Delete(UserCacheData.SaveName);
        ES2.Delete(UserProfiles.SaveName);
        Caching.CleanCache();
    }

    //输入框改变事件
    public void InputUDID(string ID)
    {
        requestData.UDID = ID;
    }
    //输入框改变事件
    public void InputFriendUDID(string ID)
    {
        requestData.friendUDID = ID;
    }

    //输入框改变事件
    public void InputLevelId(string ID)
    {
        // Text that does not parse as an int is ignored, leaving the previous levelId in place;
        // the score and count handlers below behave the same way.
        int levelId;
        if (int.TryParse(ID, out levelId))
        {
            requestData.levelId = levelId;
        }
    }
    //输入框改变事件
    public void InputScore(string scr)
    {
        int score;
        if (int.TryParse(scr, out score))
        {
            requestData.score =score;
        }
    }
    //输入框改变事件
    public void InputItemCount(string count)
    {
        int iCount;
        if (int.TryParse(count, out iCount))
        {
            itemData.count = iCount;
        }
    }

    //选项改变
    public void DropDownChangeType(int index)
    {
        // The dropdown index is cast directly to CmdType, so the option order must match the
        // enum's values.
        requestData.cmdType = (CmdType)index;
    }

    public void DropDownChangeItemID(int index)
    {
        // The index must lie within itemIds, which follows the order of the dropdown options.
        itemData.id = itemIds[index];
    }

    public void OnSetUDID()
    {
        // Only the first UDID field is read.
        unitTest.SetUDID(UDIDInputs[0].text);
    }

    public void OnSendRequest()
    {
        unitTest.SendRequest(requestData);
    }

    public void OnShowAllItem()
    {
        showAllItems = !showAllItems;
    }

    public void OnAddItem()
    {
        UserItemManager.Instance.AddItem(itemData.id, itemData.count);

        GameDebug.Log("Debug", string.Empty, "Add item " + itemData.id + "  " + itemData.count);
    }

    public void OnAddSteps()
    {
        // Passes -5 to the move limit counter; GameMain.Instance is used without a null check, so
        // a level must be running.
        GameMain.Instance.Level.AddLimitCounter(GameMain.LimitType.Move, -5);
    }

    public void OnAddScores()
    {
        GameMain.Instance.Level.AddScore(5000);
    }

    public void OnEndGame(bool b)
    {
        GameMain.Instance.Level.EndGame(b);
    }

    public void OnSwitchABBundle()
    {
        // 3 minus the id swaps the two test groups: 1 becomes 2 and 2 becomes 1.
        long bundleId = UserStatusManager.Instance.GetABTestId();
        UserStatusManager.Instance.SetABTestId(3 - bundleId);
    }

    public void OnIAP_10()
    {
    }

    public void OnIAP_100()
    {
    }

    public void OnIAP_Test1()
    {
    }

    public void OnIAP_Test2()
    {
    }
    public void OnIAP_Test3()
    {
    }
    public void OnIAP_Test4()
    {
    }
    public void SetEnglish()
    {
        // The language name must match a language name in the localisation data exactly.
        LocalizationManager.CurrentLanguage = "English (United States)";
    }

    public void SetChinese()
    {
        LocalizationManager.CurrentLanguage = "Chinese (Simplified)";
    }

    public void SetFrench()
    {
        LocalizationManager.CurrentLanguage = "French (Standard)";
    }

    public void SetGerman()
    {
        LocalizationManager.CurrentLanguage = "German (Standard)";
    }

    public void SetSpanish()
    {
        LocalizationManager.CurrentLanguage = "Spanish (Spain)";
    }

    public void SetRussia()
    {
        LocalizationManager.CurrentLanguage = "Russian (Russia)";
    }

    public void Logout()
    {
        FB.LogOut();
    }

    /// <summary>
    /// Removes the whole current count so the balance reaches zero, then raises ResourceUpdateEvent
    /// so displays refresh.
    /// </summary>
    public void EmptyDiamond()
    {
        int v = UserItemManager.Instance.GetCount(UserItemManager.diamondId);
        UserItemManager.Instance.TryRemoveItem(UserItemManager.diamondId, v, ETrigger.SetEmpty.ToString());
        CitrusEventManager.instance.Raise(new ResourceUpdateEvent());
    }

    public void EmptyGold()
    {
        int v = UserItemManager.Instance.GetCount(UserItemManager.goldId);
        UserItemManager.Instance.TryRemoveItem(UserItemManager.goldId, v, ETrigger.SetEmpty.ToString());
        CitrusEventManager.instance.Raise(new ResourceUpdateEvent());
    }

    /// <summary>
    /// After emptying the item, restarts the stamina clock at the current unbiased time, clears
    /// unlimited stamina and resets notifications.
    /// </summary>
    public void EmptyStamina()
    {
        int v = UserItemManager.Instance.GetCount(GameConstant.StaminaItemID);
        UserItemManager.Instance.TryRemoveItem(GameConstant.StaminaItemID, v, ETrigger.SetEmpty.ToString());
        {
            long currentTicks = UnbiasedTime.Instance.UtcNow().Ticks;
            UserStatusManager.Instance.SetStaminaTicks(currentTicks);
            UserStatusManager.Instance.SetUnlimitedStaminaTicks(0);
            NotificationUtility.Instance.ResetAllNotification();
        }
    }

    /// <summary>
    /// Grants one of each listed item id, then sets the new-skin flag to 1.
    /// </summary>
    public void GetAllSkin()
    {
        UserItemManager.Instance.AddItem(1010, 1, ETrigger.AllSkin.ToString());
        UserItemManager.Instance.AddItem(1020, 1, ETrigger.AllSkin.ToString());
        UserItemManager.Instance.AddItem(1030, 1, ETrigger.AllSkin.ToString());
        UserItemManager.Instance.AddItem(1040, 1, ETrigger.AllSkin.ToString());
        UserItemManager.Instance.AddItem(1050, 1, ETrigger.AllSkin.ToString());
        UserItemManager.Instance.AddItem(1060, 1, ETrigger.AllSkin.ToString());
        UserItemManager.Instance.AddItem(1070, 1, ETrigger.AllSkin.ToString());

        UserStatusManager.Instance.SetHaveNewSkin(1);
    }
    /// <summary>
    /// Takes one of each listed item back; the new-skin flag is left unchanged.
    /// </summary>
    public void RemoveAllSkin()
    {
        UserItemManager.Instance.TryRemoveItem(1010, 1, ETrigger.AllSkin.ToString());
        UserItemManager.Instance.TryRemoveItem(1020, 1, ETrigger.AllSkin.ToString());
        UserItemManager.Instance.TryRemoveItem(1030, 1, ETrigger.AllSkin.ToString());
        UserItemManager.Instance.TryRemoveItem(1040, 1, ETrigger.AllSkin.ToString());
        UserItemManager.Instance.TryRemoveItem(1050, 1, ETrigger.AllSkin.ToString());
        UserItemManager.Instance.TryRemoveItem(1060, 1, ETrigger.AllSkin.ToString());
        UserItemManager.Instance.TryRemoveItem(1070, 1, ETrigger.AllSkin.ToString());

    }

    public void ResetDataId()
    {
        UserStatusManager.Instance.ResetDataId();
    }
    public void ResetPackPurchase()
    {
        UserStatusManager.Instance.SetDavinciPurchase(0);
        UserStatusManager.Instance.SetHotDealPurchase(0);
    }

    /// <summary>
    /// Does nothing without a GameMain; otherwise forces max MP on the first ally of scene 0.
    /// </summary>
    public void MaxMP()
    {
        if (GameMain.Instance != null)
        {
            GameMain.Instance.GetScene(0).GetAlly(0).ForceMaxMP();
        }
    }


    public void GetSkinThor()
    {
        // Sets the consecutive login count to 3 and raises AchievementUpdateEvent so achievements
        // are rechecked.
        UserStatusManager.Instance.SetConsecutiveLogin(3);
        CitrusEventManager.instance.Raise(new AchievementUpdateEvent());
    }

    /// <summary>
    /// Marks levels 1 through 30 with three stars, then raises AchievementUpdateEvent.
    /// </summary>
    public void GetSkinMagician()
    {
        for(int i = 1; i <=30; i++)
        {
            UserDataManager.Instance.LevelDataSave.SetLevelStarNum(i, 3);
        }
        CitrusEventManager.instance.Raise(new AchievementUpdateEvent());
    }

    public void TestShare()
    {
        Singleton<NetworkHost>.Instance.TryToPostFeed();
    }
    public void TestShareInformation()
    {
        Singleton<NetworkHost>.Instance.PostFeed();
    }

    public void GrantAllCoupons()
    {
        UserItemManager.Instance.AddItem(1019, 1, ETrigger.AllCoupons.ToString());
        UserItemManager.Instance.AddItem(1029, 1, ETrigger.AllCoupons.ToString());
        UserItemManager.Instance.AddItem(1039, 1, ETrigger.AllCoupons.ToString());
        UserItemManager.Instance.AddItem(1049, 1, ETrigger.AllCoupons.ToString());
        UserItemManager.Instance.AddItem(1059, 1, ETrigger.AllCoupons.ToString());
        UserItemManager.Instance.AddItem(1069, 1, ETrigger.AllCoupons.ToString());
        UserItemManager.Instance.AddItem(1079, 1, ETrigger.AllCoupons.ToString());
    }

    public void GetSkinCoins()
    {
        UserItemManager.Instance.AddItem(UserItemManager.skinCoinId, 300);
        CitrusEventManager.instance.Raise(new ResourceUpdateEvent());
    }
    public void EmptySkinCoins()
    {
        int v = UserItemManager.Instance.GetCount(UserItemManager.skinCoinId);
        UserItemManager.Instance.TryRemoveItem(UserItemManager.skinCoinId, v, "EmptySkin");
        CitrusEventManager.instance.Raise(new ResourceUpdateEvent());
    }

    /// <summary>
    /// Entering 10 sets the cleared level to 9 and resets both play counters to 0; an unparsable
    /// field leaves levelID at 0, so the cleared level becomes -1.
    /// </summary>
    public void OnChangeLevel()
    {
        int levelID;
        int.TryParse(LevelInput.text, out levelID);
        UserStatusManager.Instance.SetClearedLevel(levelID - 1);
        UserStatusManager.Instance.SetTotalPlayCountBefore(0);
        UserStatusManager.Instance.SetTotalPlayCount(0);
    }
    /// <summary>
    /// Entering 5 marks levels 0 through 4 with three stars; an unparsable field gives 0 and sets
    /// nothing.
    /// </summary>
    public void OnChangeStar()
    {
        int levelID;
        int.TryParse(StarInput.text, out levelID);
        for(int i = 0; i < levelID; i++)
        {
            UserDataManager.Instance.LevelDataSave.SetLevelStarNum(i, 3);
        }
    }

    /// <summary>
    /// Progress and status both start from levelID - 1, and status uses integer division: with a
    /// period length of 10, entering 25 gives progress 24 and status 2.
    /// </summary>
    public void OnChangeSpecialLevel()
    {
        int levelID;
        int.TryParse(SpecialLevelInput.text, out levelID);
        UserStatusManager.Instance.SetChickProgress(levelID - 1);
        UserStatusManager.Instance.SetChickStatus((levelID - 1) / GameConstant.StarsPeriodLength);
    }


    /// <summary>
    /// Reads the special-level field, which FakeInvite and OnChangeSpecialLevel also read, as the
    /// user id.
    /// </summary>
    public void OnChangeForceId()
    {
        UserStatusManager.Instance.SetCurrentUserFBId(SpecialLevelInput.text);
    }

    /// <summary>
    /// Refills the ticket count to TicketLimit and raises UpdateTicketEvent.
    /// </summary>
    public void ResetChristmasTicket()
    {
        UserStatusManager.Instance.SetSunflowerTicket(GameConstant.TicketLimit);
        CitrusEventManager.instance.Raise(new UpdateTicketEvent());
    }

    public void OnInvite()
    {
        GameInitLoading.Instance.ShowTeamView();
    }

    public void OnDownloadHalloweenTheme()
    {

    }

    public void AddStamina()
    {
        UserItemManager.Instance.AddItem(GameConstant.StaminaItemID, 1);
    }

    /// <summary>
    /// Removes one stamina cost's worth; when the count equals the maximum, the stamina ticks are
    /// reset before the removal.
    /// </summary>
    public void RemoveStamina()
    {
        int count = GameValueManager.Instance.GetValue((int)WaitMinEnum.StaminaCostAmount).Value;
        if (UserItemManager.Instance.GetCount(GameConstant.StaminaItemID) == GameValueManager.Instance.GetValue((int)WaitMinEnum.StaminaMaxCount).Value)
        {
            UserStatusManager.Instance.ResetTicks(UserStatus.StatusType.StaminaTicksUTC);
        }
        UserItemManager.Instance.TryRemoveItem(GameConstant.StaminaItemID, count);
    }

    public void AddUnlimited()
    {
        UserStatusManager.Instance.AddUnlimited(30.0);
    }

    public void RemoveUnlimited()
    {
        UserStatusManager.Instance.SetUnlimitedStaminaTicks(0);
    }

    public void NextScreen()
    {
        GameMain.Instance.ResetToNextBoard();
    }

    /// <summary>
    /// Uses the star field as both the id and the name suffix: entering 7 gives id 7 and the name
    /// Player7.
    /// </summary>
    public void FakeUDID()
    {
        UserStatusManager.Instance.SetCurrentUserFBId(StarInput.text);
        UserStatusManager.Instance.SetName("Player" + StarInput.text);
    }

    /// <summary>
    /// Builds a request dictionary and appends it to the saved request list: id is the current tick
    /// count, from holds the special-level field and "Player" plus that field, and data is "data_"
    /// plus the team field plus "_50", so a team of 3 gives data_3_50.
    /// </summary>
    public void FakeInvite()
    {
        var invite = new Dictionary<string, object>();
        invite["id"] = UnbiasedTime.Instance.Now().Ticks.ToString();
        var from = new Dictionary<string, object>();
        from["id"] = SpecialLevelInput.text;
        from["name"] = "Player" + SpecialLevelInput.text;
        invite["from"] = from;
        invite["data"] = "data_" + TeamInput.text + "_50";
        UserSocialManager.Instance.SocialSave.RequestsList.Add(invite);
    }

    /// <summary>
    /// int.Parse throws on non-numeric input, unlike the TryParse handlers above; the IAP and pack
    /// setters below behave the same way.
    /// </summary>
    public void SetIAPMax()
    {
        UserStatusManager.Instance.SetIAPMax(int.Parse(StarInput.text));
    }
    /// <summary>
    /// Stores the entered average times the purchase count, first raising a count of 0 to 1 so the
    /// stored value equals the input; a count of 4 and an input of 5 store 20.
    /// </summary>
    public void SetIAPAve()
    {
        int count = UserStatusManager.Instance.GetIAPCount();
        if (count == 0)
        {
            count = 1;
            UserStatusManager.Instance.SetIAPCount(1);
        }
        UserStatusManager.Instance.SetIAPValue(int.Parse(IAPInput.text) * count);
    }
    /// <summary>
    /// Sets the last IAP time to n - 1 days ago: entering 1 gives now and 3 gives two days ago.
    /// </summary>
    public void SetIAPDate()
    {
        long date = UnbiasedTime.Instance.Now().AddDays((int.Parse(TeamInput.text) - 1) * -1).Ticks;
        UserStatusManager.Instance.SetLastIAPTick(date);
    }
    /// <summary>
    /// Records the entered pack id together with the current time as its sale moment.
    /// </summary>
    public void SetPackSale()
    {
        UserStatusManager.Instance.SetLastPackSaleId(int.Parse(PackInput.text));
        UserStatusManager.Instance.SetLastPackSaleTick(UnbiasedTime.Instance.Now().Ticks);
    }
    /// <summary>
    /// -1 and 0 clear the stored pack sale id and time.
    /// </summary>
    public void ResetPackSale()
    {
        UserStatusManager.Instance.SetLastPackSaleId(-1);
        UserStatusManager.Instance.SetLastPackSaleTick(0);
    }
}
