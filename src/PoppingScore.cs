using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The level-end score, counted up as it shows.
/// </summary>
public class PoppingScore : MonoBehaviour
{
    /// <summary>
    /// Seconds the count takes.
    /// </summary>
    const float PopTime = 1f;

    /// <summary>
    /// Counts the Text up from 0 to the level's score.
    /// </summary>
    public void StartPopping()
    {
        StartCoroutine(crPopping(GameMain.Instance.Level.GameScore));
    }

    IEnumerator crPopping(int score)
    {
        Text text = GetComponent<Text>();
        for (float t = 0f; t < PopTime; t += Time.deltaTime)
        {
            text.text = ((int)(score * t / PopTime)).ToString();
            yield return null;
        }
        text.text = score.ToString();
    }
}
