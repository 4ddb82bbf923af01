/*
 * Places and turns the player's character on the map. InitCharacter spawns the prefab for the last
 * used character under anchor, replacing the pooled one only when the prefab name changes, and
 * keeps its animation controller; GoTo needs that controller to be set first. GoTo locks the menu
 * screen and raises a start event. It then tweens the character to the target after a delay and
 * turns it toward facingPosition before turning it back, raising a finish event when the move
 * ends.
 */
using DG.Tweening;
using UnityEngine;
using PelviRio;
using PelviRio.JsonObject;

public class IconMoveFinishEvent : CitrusGameEvent { }
public class IconMoveStartEvent : CitrusGameEvent { }

public class UIPlayerIcon : MonoBehaviour
{
    public Transform anchor;
	private string currentChar = string.Empty;

    public const float defaultZ = -100f;

    public Transform CharaBase;

    [SerializeField]
    private GameObject Bubble;

    private CharacterAnimControll controller;

    private const float BubbleTimer = 10.0f;

    private float mBubbleCD = 0.0f;

    private bool mCanBubble = true;

    void Start()
    {
        
    }

    void Update()
    {
        mBubbleCD = 0f;
        if (mBubbleCD > BubbleTimer && !Bubble.activeSelf)
        {
            Bubble.SetActive(true);
            UIUtility.SetText(Bubble.transform, GetBubbleText());
            UnityTimer.Start(this, 5f, () =>
            {
                Bubble.SetActive(false);
                mBubbleCD = 0f;
            });
        }
    }

    private string GetBubbleText()
    {
        int pick = Random.Range(0, 3);
        if (pick == 0)
        {
            return "Hey Come on! Let's find more LOST POWER!";
        }
        if (pick == 1)
        {
            return "Watching ADS gives you FREE gifts such as GEMs and LIFEs!";
        }
        if (pick == 2)
        {
            return "This is NOVA, Nice to meet you!";
        }
        return "Hey you are my HERO!!!";
    }

    public void InitCharacter()
    {
        string prefabName = GameSkillManager.Instance.GetCharPrefabNameById((int)UserStatusManager.Instance.GetLastUsedCharId());
        if (prefabName != currentChar)
        {
            currentChar = prefabName;
            if (anchor.childCount > 0)
            {
                // Only the first child of anchor is despawned, so anchor should hold just the
                // current character.
                PoolManager.Despawn(anchor.GetChild(0));
            }
            GameObject character = PoolManager.Spawn(prefabName, Vector3.zero, Quaternion.identity).gameObject;
            character.transform.localScale = Vector3.one;
            controller = character.GetComponent<CharacterAnimControll>();
            controller.ForceIdle();
            character.transform.SetParent(anchor, false);
        }
    }

    public void GoTo(Vector3 position, Vector3 facingPosition, Callback<bool> cb)
    {
        mCanBubble = false;
        GameMenuMain.Instance.bLockScreen = true;
        controller.StartMove();
        CitrusEventManager.instance.Raise(new IconMoveStartEvent());

        // The world point is converted into the space of CharaBase's parent, and z is fixed at
        // defaultZ.
        Vector3 target = CharaBase.parent.InverseTransformPoint(position);
        target = new Vector3(target.x, target.y, defaultZ);
        // The angle adds 90 degrees to atan2 of the direction: facing to the right gives 90 and
        // facing straight up gives 180.
        float angle = Mathf.Atan2(facingPosition.y - position.y, facingPosition.x - position.x) * Mathf.Rad2Deg + 90f;

        // Both tweens wait 1s and last 0.6s; cb receives false when the move ends.
        CharaBase.DOLocalMove(target, 0.6f).OnComplete(() =>
        {
            cb(false);
            controller.EndMove();
            CitrusEventManager.instance.Raise(new IconMoveFinishEvent());
        }).SetDelay(1f);

        CharaBase.DOLocalRotate(new Vector3(70f, 0f, angle), 0.6f).OnComplete(() =>
        {
            // After the turn, it waits 0.5s and then rotates back to z 0 over 0.5s.
            UnityTimer.Start(this, 0.5f, () =>
            {
                CharaBase.DOLocalRotate(new Vector3(70f, 0f, 0f), 0.5f);
                mCanBubble = true;
            });
        }).SetDelay(1f);
    }
}
