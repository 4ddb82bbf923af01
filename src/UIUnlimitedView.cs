using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Popup announcing the hours of unlimited lives just gained.
/// </summary>
public class UIUnlimitedView : UIMoveAnimationView
{
    public Text hoursText;

    public void Setup(int hours)
    {
        throw new NotImplementedException();
    }
}
