using UnityEngine;

/// <summary>
/// Scales a planet of the map by its distance from the centre of the screen.
/// </summary>
public class UIUpdateScale : MonoBehaviour
{
    /// <summary>
    /// True when the planet (the grid's child this image sits on) is the one centred on screen.
    /// </summary>
    public bool IsInTheCenter()
    {
        return GetComponentInParent<CenterOnChild>().CenteredChild == transform.parent;
    }
}
