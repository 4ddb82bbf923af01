using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The map's heads-up display: the top resource menu and the planets' places.
/// </summary>
public class UIMapHud : MonoBehaviour
{
    public UIResourceTopMenu topMenu;

    /// <summary>
    /// The planets' images, added by the planet index view as it builds them.
    /// </summary>
    public List<RectTransform> locators = new List<RectTransform>();
}
