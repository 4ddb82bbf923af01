using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One of the chick event's medals on the extra-moves popup, lit or dark.
/// </summary>
public class UIChickBadge : MonoBehaviour
{
    /// <summary>
    /// Plays on the medal at stake; off until the popup turns it on.
    /// </summary>
    public Animator anim;

    /// <summary>
    /// A lit medal shows in its own colours, a dark one greyed.
    /// </summary>
    public void SetLightDark(bool bLight)
    {
        GetComponent<Image>().color = bLight ? Color.white : Color.gray;
    }
}
