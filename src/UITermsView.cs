using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Popup with the terms of service.
/// </summary>
public class UITermsView : UIMoveAnimationView
{
    [SerializeField]
    Button closeButton;

    void Start()
    {
        closeButton.onClick.AddListener(Close);
    }
}
