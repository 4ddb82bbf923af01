using System;
using UnityEngine;

/// <summary>
/// The level-end score, counted up as it shows.
/// </summary>
public class PoppingScore : MonoBehaviour
{
    public void StartPopping()
    {
        throw new NotImplementedException();
    }
}
