using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Helpers that set the Text or Image found on a transform.
/// </summary>
public static class UIUtility
{
    /// <summary>
    /// Sets the Text on t or, failing that, the first one under it (e.g. a button's label).
    /// </summary>
    public static void SetText(Transform t, string text)
    {
        t.GetComponentInChildren<Text>(true).text = text;
    }

    public static void SetImage(Transform t, Sprite sprite)
    {
        t.GetComponent<Image>().sprite = sprite;
    }

    /// <summary>
    /// The i-th child of node shows sprites[i].
    /// </summary>
    public static void SetChildrenImage(Transform node, List<Sprite> sprites)
    {
        for (int i = 0; i < sprites.Count; ++i)
        {
            node.GetChild(i).GetComponent<Image>().sprite = sprites[i];
        }
    }

    /// <summary>
    /// The label of a fill from 0 to 1 in percent, e.g. 0.75 gives "75%".
    /// </summary>
    public static string GetPercentText(float value)
    {
        return Mathf.RoundToInt(value * 100) + "%";
    }

    /// <summary>
    /// "num1/num2", e.g. "3/4".
    /// </summary>
    public static string GetFractionText(int num1, int num2)
    {
        return num1 + "/" + num2;
    }
}
