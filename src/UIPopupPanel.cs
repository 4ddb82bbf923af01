/*
 * Shows a single text popup through a lazily found singleton: Instance reuses a panel already in
 * the scene or loads the PopupPanel prefab under the HUD object, and the static Show and Hide both
 * go through it.
 */
using UnityEngine;
using UnityEngine.UI;
using PelviRio;

public class UIPopupPanel : MonoBehaviour
{
    public static UIPopupPanel Instance
    {
        get {
            // The scene search and prefab load are skipped once an instance is cached.
            if (!instance)
            {
                instance = GameObject.FindObjectOfType<UIPopupPanel>();
            }

            if (!instance)
            {
                var hudCanvas = GameObject.Find("HUD");
                var obj = GameAssetManager.LoadUIGameObject("Pop/PopupPanel", false);

                if (hudCanvas != null)
                {
                    // SetParent with false keeps the prefab's local layout under the canvas, and
                    // scale is then reset to one.
                    obj.transform.SetParent(hudCanvas.transform, false);
                }

                if (obj != null)
                {
                    instance = obj.GetComponent<UIPopupPanel>();
                    obj.transform.localScale = Vector3.one;
                }
            }

            return instance;
        }
    }

    public Transform popupText;

    private static UIPopupPanel instance;

    void Start()
    {
        // Keeps an instance already set through Instance, so the first panel found or loaded stays
        // the singleton.
        if (!instance)
        {
            instance = this;
        }
    }

    void Update()
    {
    }

    public static void Show(string text)
    {
        Instance.ShowText(text);
    }

    public void ShowText(string text)
    {
        gameObject.SetActive(true);
        UIUtility.SetText(popupText, text);
    }

    public static void Hide()
    {
        Instance.gameObject.SetActive(false);
    }

    public void HideSelf()
    {
        gameObject.SetActive(false);
    }
}
