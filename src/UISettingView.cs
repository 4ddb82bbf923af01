using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The settings popup of the loading scene.
/// </summary>
public class UISettingView : UIMoveAnimationView
{
    [SerializeField]
    Button closeButton;

    void Start()
    {
        closeButton.onClick.AddListener(Close);
    }
}
