/*
 * A picker button for one battle item, chosen by ItemId. UpdateInfo works out the displayed count
 * and badges from the inventory and the free-hammer flag, and greys the button out when the
 * player's level is below the item's rarity. While enabled, it refreshes on item updates and can
 * start a pick when the item view for this id closes. OnPickNode applies the effect chosen by
 * Prop: a single pop, a row, a column, or every node of the tapped node's colour. It then locks
 * the game, consumes the item (the free hammer first) and refreshes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using PelviRio;

public class PuzzleItemItem : PuzzleItemPicker
{
    [SerializeField]
    PuzzleNodeInstance.NodeInitProp Prop;

    [SerializeField]
    int ItemId;
    public GameObject freeLabel;
    [SerializeField]
    float AnimPopDelay = 1f;

    [SerializeField]
    float LinePopStepDelay = 0.05f;

    [SerializeField]
    string SFXName;

    public Image bg;
    public Image itemImage;
    public Sprite fadeIcon;
    public Material fadeMaterial;

    public GameObject PlusGroup;
    public GameObject NumberGroup;
    public Text Number;

    [HideInInspector]
    public bool bCanUse;

    // Use this for initialization
    protected override void Awake()
    {
        base.Awake();
        UpdateInfo();
        // The info text comes from the item's description, looked up by ItemId.
        var item = GameItemManager.Instance.GetItem(ItemId);
        ItemInfoText = item.Desc;
    }

    /// <summary>
    /// Listeners are added here and removed in OnDisable, so a disabled button ignores both events.
    /// The two lists must be kept matching.
    /// </summary>
    void OnEnable()
    {
        CitrusEventManager.instance.AddListener<UpdateBattleItemEvent>(OnUpdateBattleItemEvent);
        CitrusEventManager.instance.AddListener<BattleItemViewCloseEvent>(OnBattleItemViewCloseEvent);
    }
    void OnDisable()
    {
        CitrusEventManager.instance.RemoveListener<UpdateBattleItemEvent>(OnUpdateBattleItemEvent);
        CitrusEventManager.instance.RemoveListener<BattleItemViewCloseEvent>(OnBattleItemViewCloseEvent);
    }


    private void OnUpdateBattleItemEvent(UpdateBattleItemEvent e)
    {
        if (e.itemId == ItemId)
        {
            UpdateInfo();
        }
    }
    private void OnBattleItemViewCloseEvent(BattleItemViewCloseEvent e)
    {
        if (e.itemId == ItemId)
        {
            if (GameMain.Instance.CanPlayerClick())
            {
                // When a different item is the current one, neither branch runs and the event is
                // ignored.
                if (GameMain.Instance.IsPicking() && smCurrentItem == this)
                {
                    return;
                }
                else if (smCurrentItem == null)
                {
                    // A pick starts only if the level gate passes and the amount check passes, and
                    // this item becomes current only after StartPick.
                    if (!ItemCanUse())
                    {
                        return;
                    }
                    if (!ItemAmountEnough())
                    {
                        return;
                    }
                    StartPick();
                    smCurrentItem = this;
                    GameSoundManager.Instance.PlaySFX(GameMain.Instance.SFXCharaSkillClickedName);
                }
            }
        }
    }


    private void UpdateInfo()
    {
        // Example: with 2 owned and a free hammer the count is 3. Both badges are hidden while the
        // free hammer is active, and the free label is shown instead.
        var count = UserItemManager.Instance.GetCount(ItemId);
        count += GameMain.Instance.bFreeHammer ? 1: 0;
        var rarity = GameItemManager.Instance.GetItem(ItemId).Rarity;
        // The cleared level is raised by one before it is compared with rarity. For example,
        // cleared level 4 gives 5, so an item of rarity 5 is usable and one of rarity 6 is greyed
        // out.
        var clearedLevel = UserStatusManager.Instance.GetClearedLevel()+1;
        PlusGroup.SetActive(count == 0 && !GameMain.Instance.bFreeHammer );
        NumberGroup.SetActive(count > 0 && !GameMain.Instance.bFreeHammer);
        Number.gameObject.SetActive(NumberGroup.activeSelf);
        Number.text = count.ToString();
        if (clearedLevel >= rarity)
        {
            // Setting the material to null returns each image to its default material and removes
            // the fade.
            bg.material = null;
            itemImage.material = null;
            NumberGroup.GetComponent<Image>().material = null;
            PlusGroup.GetComponent<Image>().material = null;
            Number.GetComponent<Outline>().enabled = true;
            bCanUse = true;
        }
        else
        {
            bg.material = fadeMaterial;
            itemImage.material = fadeMaterial;
            NumberGroup.GetComponent<Image>().material = fadeMaterial;
            PlusGroup.GetComponent<Image>().material = fadeMaterial;
            Number.GetComponent<Outline>().enabled = false;
            bCanUse = false;
        }
        freeLabel.SetActive(GameMain.Instance.bFreeHammer) ;
    }

    /// <summary>
    /// A level-locked item never starts a pick.
    /// </summary>
    public override void DoPick()
    {
        if (!bCanUse)
        {
            return;
        }
        BIUtility.Instance.StartBattleItem(ItemId);
        freeLabel.SetActive(false);
        base.DoPick();
    }

    public override bool ItemAmountEnough()
    {
        // The amount check is read back from the badge that UpdateInfo shows. activeInHierarchy is
        // also false while a parent is inactive, and that case reads as enough.
        return !PlusGroup.activeInHierarchy;
    }

    /// <summary>
    /// Opens the battle item view for this item id instead of picking.
    /// </summary>
    public override void ShowOutOfStock()
    {
        BIUtility.Instance.StartBattleItem(ItemId);
        GameMain.Instance.battleItemView.UpdateInformation(ItemId);
        GameMain.Instance.battleItemView.Show();

        return;
    }

    public void OnPickCancel(UIPuzzlePallete.PalleteCancelEvent e)
    {
        CancelPick();
    }

    /// <summary>
    /// The free label is restored to match the flag, because DoPick hid it.
    /// </summary>
    public override void CancelPick()
    {
        base.CancelPick();
        BIUtility.Instance.CancelBattleItem(ItemId);
        freeLabel.SetActive(GameMain.Instance.bFreeHammer);
    }

    public override bool ItemCanUse()
    {
        return bCanUse;
    }

    public override bool OnPickNode(PuzzleNodeInstance node)
    {
        // used takes the result of CanPop. The only branch that changes it afterwards is All on a
        // non-normal node.
        bool used = true;
        var popMethod = node.CreatePoppingMethod(PuzzlePoppingMethod.ElimitateType.PuzzleItem);
        used = node.CanPop(popMethod);
        if (used)
        {
            if (Prop.Type == PuzzleNodeInstance.NodeType.Normal)
            {
                // The effect position and the pop both use the node returned by GetEffectiveNode
                // rather than the tapped node.
                PuzzleNodeInstance trulyNode = node.GetEffectiveNode();
                GameSoundManager.Instance.PlaySFX(SFXName);
                GameUtility.PlayPooledAuto("Hammer",
                    GameMain.Instance.GetPopEffLayer("Hammer"),
                    trulyNode.GetPuzzleItemHitPoint(),
                    new Vector3(1, 1, 1),
                    Quaternion.identity,
                    callback: null,
                    durationOverride: 3.0f);
                // The delayed callbacks unlock the game that the used block below locks, so the
                // board stays locked until the effect has landed.
                UnityTimer.Start(GameMain.Instance, AnimPopDelay, () =>
                {
                    GameMain.Instance.UnLockGame(GameMain.GameState.Running, false);
                    trulyNode.PopSelf(true, PuzzlePoppingMethod.ElimitateType.PuzzleItem);
                });
            }
            else if (Prop.Item == PuzzleNodeInstance.ItemType.H1)
            {
                PuzzleBlockInstance targetBlock = node.StayingBlock;
                GameSoundManager.Instance.PlaySFX(SFXName);
                // The anchor moves left by Coord.x block widths and up by half a block height. For
                // example, Coord.x 3 with blocks 100 wide gives an x offset of -300.
                Vector3 anchor = targetBlock.SceneBlock.transform.parent.TransformPoint(targetBlock.SceneBlock.transform.localPosition + new Vector3(-targetBlock.Coord.x * GameMain.Instance.GetBlockSize(0).x, 0.5f * GameMain.Instance.GetBlockSize(0).y, 0));
                GameUtility.PlayPooledAuto("GameGun",
                    GameMain.Instance.GetPopEffLayer("GameGun"),
                    anchor,
                    new Vector3(1, 1, 1),
                    Quaternion.identity,
                    callback: null,
                    durationOverride: 1.0f);
                UnityTimer.Start(GameMain.Instance, 0.2f, () =>
                {
                    GameMain.Instance.UnLockGame(GameMain.GameState.Running, false);
                    // The row pops rightwards from the block at x 0 in the target's row, one step
                    // every LinePopStepDelay. The whole scene is locked for 0.5 seconds
                    // afterwards.
                    GameMain.Instance.GetScene(0).PopALineFrom(targetBlock.SceneInstance.GetBlockFromCoord(new Vector2(0, targetBlock.Coord.y)), PuzzleScene.PuzzleDir.Right, LinePopStepDelay);
                    GameMain.Instance.GetScene(0).SetLockAll(true);
                    UnityTimer.Start(GameMain.Instance, 0.5f, () =>
                    {
                        GameMain.Instance.GetScene(0).SetLockAll(false);
                    });
                });
            }
            else if (Prop.Item == PuzzleNodeInstance.ItemType.V1)
            {
                PuzzleBlockInstance targetBlock = node.StayingBlock;
                // Example: Height 9 and Coord.y 2 give revY 6, so the anchor rises 0.5 + 9 block
                // heights above the block.
                int revY = targetBlock.SceneInstance.Height - 1 - targetBlock.Coord.y;
                GameSoundManager.Instance.PlaySFX(SFXName);
                Vector3 anchor = targetBlock.SceneBlock.transform.parent.TransformPoint(targetBlock.SceneBlock.transform.localPosition
                    + new Vector3(0, 0.5f * GameMain.Instance.GetBlockSize(0).y + (revY + 3) * GameMain.Instance.GetBlockSize(0).y, 0));
                GameUtility.PlayPooledAuto("GameYoyo",
                    GameMain.Instance.GetPopEffLayer("GameYoyo"),
                    anchor,
                    new Vector3(1, 1, 1),
                    Quaternion.identity,
                    callback: null,
                    durationOverride: 2.0f);
                UnityTimer.Start(GameMain.Instance, 0.0f, () =>
                {
                    GameMain.Instance.UnLockGame(GameMain.GameState.Running, false);
                    // The column pops downwards from the block at y 0 in the target's column, one
                    // step every 0.025 seconds.
                    GameMain.Instance.GetScene(0).PopALineFrom(targetBlock.SceneInstance.GetBlockFromCoord(new Vector2(targetBlock.Coord.x, 0), true), PuzzleScene.PuzzleDir.Down, 0.025f);
                    GameMain.Instance.GetScene(0).SetLockAll(true);
                    UnityTimer.Start(GameMain.Instance, 0.5f, () =>
                    {
                        GameMain.Instance.GetScene(0).SetLockAll(false);
                    });
                });
            }
            else if (Prop.Item == PuzzleNodeInstance.ItemType.All)
            {
                // Only a normal node can use this item. Any other node sets used to false, so
                // nothing is consumed.
                if (node.IsNormalNode())
                {

                    // Every block in the group has its node locked for the 3-second wait, and each
                    // node is unlocked just before it pops.
                    PuzzlePatternGroup pop = new PuzzlePatternGroup(null, PuzzlePatternGroup.Pattern.NodeColor, PuzzlePatternGroup.Offset1, PuzzlePatternGroup.RangeArea1, node.Value);
                    foreach (var blk in pop.BlockList)
                    {
                        blk.StayingNode.Lock();
                    }
                    GameSoundManager.Instance.PlaySFX(SFXName);
                    UnityTimer.Start(GameMain.Instance, 3f, () =>
                    {
                        GameMain.Instance.UnLockGame(GameMain.GameState.Running, false);
                        // The pops are spread over one second. For example, 4 blocks give an
                        // interval of 0.25 and delays of 0, 0.25, 0.5 and 0.75.
                        float interval = 1.0f;
                        interval /= pop.BlockList.Count;
                        for (int i = 0; i < pop.BlockList.Count; i++)
                        {
                            float defer = i * interval;
                            // Copying the block into a local inside the loop gives each timer
                            // callback its own block.
                            PuzzleBlockInstance block = pop.BlockList[i];
                            UnityTimer.Start(GameMain.Instance, defer, () =>
                            {
                                block.StayingNode.UnLock();
                                if (block.StayingNode.CanBePopped())
                                    block.StayingNode.PopSelf(false, PuzzlePoppingMethod.ElimitateType.SelfPop);
                                else
                                    block.StayingNode.PopSelf(false, PuzzlePoppingMethod.ElimitateType.SelfPop);
                            });
                        }
                    });
                }
                else
                    used = false;
            }
        }
        if (used)
        {
            base.OnPickNode(node);
            GameMain.Instance.LockGame(false);
            GameMain.Instance.UseBattleItem();
            GameMain.Instance.AddHammerUseCount();
            BIUtility.Instance.UseBattleItem(ItemId);
            // Exactly one unit is spent: the free hammer flag if it is set, otherwise one item
            // from the inventory.
            if (GameMain.Instance.bFreeHammer)
            {
                GameMain.Instance.bFreeHammer = false;
            }
            else
            {
                UserItemManager.Instance.TryRemoveItem(ItemId, 1, AnalysisConstant.ETrigger.PickNode.ToString());
            }
            Singleton<NetworkHost>.Instance.UploadAllUserData();
            // Refreshing after the spend updates the badge, the count and the free label.
            UpdateInfo();
        }
        return used;
    }
}
