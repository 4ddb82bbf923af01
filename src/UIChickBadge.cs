using System;
using UnityEngine;

/// <summary>
/// One of the chick event's medals on the extra-moves popup, lit or dark.
/// </summary>
public class UIChickBadge : MonoBehaviour
{
    /// <summary>
    /// Plays on the medal at stake; off until the popup turns it on.
    /// </summary>
    public Animator anim;

    public void SetLightDark(bool bLight)
    {
        throw new NotImplementedException();
    }
}
