using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Popup announcing the hours of unlimited lives just gained.
/// </summary>
public class UIUnlimitedView : UIMoveAnimationView
{
    public Text hoursText;

    [SerializeField]
    Button closeButton;

    void Start()
    {
        closeButton.onClick.AddListener(Close);
    }

    public void Setup(int hours)
    {
        hoursText.text = hours + "h";
    }
}
