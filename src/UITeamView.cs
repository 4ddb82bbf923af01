using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The team popup of the loading scene.
/// </summary>
public class UITeamView : UIMoveAnimationView
{
    [SerializeField]
    Button closeButton;

    void Start()
    {
        closeButton.onClick.AddListener(Close);
    }
}
