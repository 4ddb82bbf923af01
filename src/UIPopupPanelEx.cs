/*
 * Extends the popup with optional top and bottom texts and a confirm button, and also defines an
 * event for puzzle overlay display. Instance mirrors the base lookup with its own prefab and its
 * own static field, so the plain and extended panels are cached separately. ShowSelf fills the
 * main text through the base ShowText, then shows or hides each extra part depending on whether
 * its string is empty.
 */
using PelviRio;
using UnityEngine;
using UnityEngine.UI;

public class UIPopupPanelEx : UIPopupPanel
{
    /// <summary>
    /// Declared with new, so calls made through the UIPopupPanel type still reach the base
    /// singleton.
    /// </summary>
    public new static UIPopupPanelEx Instance
    {
        get {
            if (!instance)
            {
                instance = GameObject.FindObjectOfType<UIPopupPanelEx>();
            }

            if (!instance)
            {
                var hudCanvas = GameObject.Find("HUD");
                var obj = GameAssetManager.LoadUIGameObject("Pop/PopupPanelEx", false);

                if (hudCanvas != null)
                {
                    obj.transform.SetParent(hudCanvas.transform, false);
                }

                if (obj != null)
                {
                    instance = obj.GetComponent<UIPopupPanelEx>();
                    obj.transform.localScale = Vector3.one;
                }
            }

            return instance;
        }
    }

    public Transform topText;
    public Transform bottomText;
    public Button confirmBtn;

    private static UIPopupPanelEx instance;

    void Start()
    {
        if (!instance)
        {
            instance = this;
        }
    }

    void Update()
    {
    }

    public static void Show(string text, string topText = null, string bottomText = null, string BtnText = null,
                            Callback btnCallback = null)
    {
        Instance.ShowSelf(text, topText, bottomText, BtnText, btnCallback);
    }

    public void ShowSelf(string text, string topText = null, string bottomText = null, string BtnText = null,
                         Callback btnCallback = null)
    {
        ShowText(text);

        SetText(this.topText, topText);
        SetText(this.bottomText, bottomText);
        SetButton(confirmBtn, BtnText, btnCallback);
    }

    /// <summary>
    /// Null or empty text hides the element rather than showing it blank.
    /// </summary>
    void SetText(Transform t, string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            t.gameObject.SetActive(false);
        } else
        {
            t.gameObject.SetActive(true);
            UIUtility.SetText(t, text);
        }
    }

    void SetButton(Button t, string text, Callback cb)
    {
        // Listeners are cleared on every show so callbacks from an earlier popup never fire on
        // this one.
        t.onClick.RemoveAllListeners();

        if (string.IsNullOrEmpty(text))
        {
            t.gameObject.SetActive(false);
        } else
        {
            t.gameObject.SetActive(true);

            UIUtility.SetText(t.transform, text);

            if (cb != null)
            {
                t.enabled = true;
                t.onClick.AddListener(delegate {
                    cb();
                });
            } else
            {
                // With a label but no callback, the button is shown but disabled until a show
                // with a callback.
                t.enabled = false;
            }
        }
    }
}

/// <summary>
/// Event payload: Show turns the overlay on or off, and the three Hide flags, true by default,
/// choose whether top, bottom and grid are hidden.
/// </summary>
public class PuzzleOverlayShowEvent : CitrusGameEvent
{
    public bool Show = false;
    public bool HideTop = true;
    public bool HideBottom = true;
    public bool HideGrid = true;

    public PuzzleOverlayShowEvent(bool show = false
                                  , bool hideTop = true, bool hideBottom = true, bool hideGrid = true)
    {
        Show = show;
        HideTop = hideTop;
        HideBottom = hideBottom;
        HideGrid = hideGrid;
    }
}
