using System;
using UnityEngine;

/// <summary>
/// A comic played as a story scene.
/// </summary>
public class UIComic : MonoBehaviour
{
    /// <summary>
    /// Called when the comic's animation ends.
    /// </summary>
    public void ComicCompleteEvent()
    {
        throw new NotImplementedException();
    }
}
