using UnityEngine;
using PelviRio;

/// <summary>
/// A comic played as a story scene.
/// </summary>
public class UIComic : MonoBehaviour
{
    /// <summary>
    /// Runs once the comic has ended.
    /// </summary>
    public Callback OnComplete { get; set; }

    /// <summary>
    /// Called when the comic's animation ends: the comic goes.
    /// </summary>
    public void ComicCompleteEvent()
    {
        Destroy(gameObject);
        OnComplete();
    }
}
