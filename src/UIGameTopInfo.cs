/*
 * Shows or hides an animated info panel when a UITopInfoEvent is raised, using only the event's
 * Enabling flag. It subscribes in Awake and unsubscribes in OnDestroy, so it receives events even
 * while inactive. When a banner is shown, it places itself at (0, 100).
 */
using UnityEngine;

using PelviRio;

public class UIGameTopInfo : MonoBehaviour
{
	[SerializeField] private Animator InfoObj;

    public class UITopInfoEvent : CitrusGameEvent
    {
        public enum Type
        {
            None = -1,
			ItemSingle,
			ItemH,
			ItemV,
			ItemAll,
            SkillBomb,
            SkillCombo,
            SkillShuffle,
            SkillPaint1,
            SkillPaint2,
            Count
        }

        /// <summary>
        /// Type, text, icon and title are carried but not read by this handler.
        /// </summary>
        public Type InfoType = Type.None;
        public bool Enabling = false;
        public string InfoText = null;
        public Sprite Icon = null;
        public string TitleText = null;

		public UITopInfoEvent( bool e, Type t = Type.None, string text = null, Sprite icon = null, string title = null)
        {
            InfoType    = t;
            Enabling = e;
            InfoText = text;
            Icon = icon;
            TitleText = title;
        }
    }

    public void OnInfoEvent(UITopInfoEvent e)
    {
        if ( e.Enabling )
        {  
            InfoObj.gameObject.SetActive(true);
            InfoObj.SetBool("bOn", true);
        } 
        else
        {
            // Hiding only clears bOn; the object stays active.
            InfoObj.SetBool("bOn", false);
        }
    }

    void Awake()
    {
        CitrusEventManager.instance.AddListener<UITopInfoEvent>(OnInfoEvent);

		if (GameLevelManager.Instance.HaveBanner) {
			GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0f, 100f);
		}
    }

    void OnDestroy()
    {
        CitrusEventManager.instance.RemoveListener<UITopInfoEvent>(OnInfoEvent);
    }
}
