/*
 * Shows num1/num2 as the size of the Scrollbar on this object, with an optional percent, fraction
 * or empty label on the text transform.
 */
using UnityEngine;
using UnityEngine.UI;
using PelviRio;

public class UIValueScrollBar : MonoBehaviour {
    public enum TextType
    {
        None,
        Percent,
        Fraction,
    }

    private UnityEngine.UI.Scrollbar mScrollBar;
    public Transform text;

    public UnityEngine.UI.Scrollbar scrollBar
    {
        get
        {
            // Looked up lazily and cached; Unity's null check repeats the lookup if the component
            // is destroyed.
            if (!mScrollBar)
            {
                mScrollBar = gameObject.GetComponent<UnityEngine.UI.Scrollbar>();
            }
            return mScrollBar;
        }
    }

    void Start () {
        if (!scrollBar)
        {
            GameDebug.LogError("Can't find UIScrollBar! " + name);
            // Turned off so Set is not used without a Scrollbar.
            gameObject.SetActive(false);
        }
    }

    public void Set(double num1, double num2, TextType type = TextType.None)
    {
        // For example, Set(3, 4, Percent) gives size 0.75; Fraction casts both numbers to int, so
        // 2.9 and 4 are passed as 2 and 4.
        float value = (float)(num1 / num2);
        scrollBar.size = value;
        switch (type)
        {
            case TextType.Percent:
                UIUtility.SetText(text, UIUtility.GetPercentText(value));
                break;
            case TextType.Fraction:
                UIUtility.SetText(text, UIUtility.GetFractionText((int)num1, (int)num2));
                break;
            case TextType.None:
                UIUtility.SetText(text, null);
                break;
        }
    }

    void Update () {
    
    }
}
