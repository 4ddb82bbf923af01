using System;
using UnityEngine;
using UnityEngine.UI;
using PelviRio;

/// <summary>
/// Popup of the count-down gift of the loading scene, opened while its count-down runs. It shows
/// the gift stored with the count-down (the tens are its gift type, the units its amount, as
/// GameInitLoading.UpdateCountDown draws it); once the count-down is over, the open button gives
/// it, and the tick set below zero reads as no count-down from then on.
/// </summary>
public class UICountDownView : UIMoveAnimationView
{
    public UIReward reward;
    public Button openButton;

    void Start()
    {
        openButton.onClick.AddListener(Open);
    }

    public override void Show()
    {
        base.Show();
        reward.Setup(Gift());
        openButton.gameObject.SetActive(IsOver());
    }

    public void Open()
    {
        UserStatusManager.Instance.SetCountDownTick(-1);
        UserItemManager.Instance.AddReward(Gift());
        CitrusEventManager.instance.Raise(new ResourceUpdateEvent());
        GameInitLoading.Instance.UpdateCountDown(false);
        Close();
    }

    MyReward Gift()
    {
        int gift = UserStatusManager.Instance.GetCountDownGift();
        MyReward result = new MyReward();
        result.type = (GiftType)(gift / 10);
        result.value = gift % 10;
        return result;
    }

    bool IsOver()
    {
        long tick = UserStatusManager.Instance.GetCountDownTick();
        return tick > 0 && new DateTime(tick).CompareTo(UnbiasedTime.Instance.Now()) <= 0;
    }
}
