using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Popup of the count-down gift of the loading scene, opened while its count-down runs.
/// </summary>
public class UICountDownView : UIMoveAnimationView
{
}
