using System;
using UnityEngine;
using UnityEngine.UI;
using PelviRio;

/// <summary>
/// Entry popup of the chick event while its progress is below the last stage.
/// </summary>
public class UIChickEnterView : UIMoveAnimationView
{
    public Text ticketText;
    public Text progressText;

    void OnEnable()
    {
        CitrusEventManager.instance.AddListener<RestoreTicketPostCloseEvent>(OnRestoreTicketPostCloseEvent);
    }

    void OnDisable()
    {
        CitrusEventManager.instance.RemoveListener<RestoreTicketPostCloseEvent>(OnRestoreTicketPostCloseEvent);
    }

    /// <summary>
    /// Shows the event's current progress and tickets.
    /// </summary>
    public void Setup()
    {
        ticketText.text = Mathf.Max(UserStatusManager.Instance.GetChickTicket(), 0).ToString();
        progressText.text = UIUtility.GetFractionText(UserStatusManager.Instance.GetChickProgress(), 6);
    }

    /// <summary>
    /// The start button: without a ticket the restore view opens, and its close retries the start.
    /// </summary>
    public void OnEnterLevel()
    {
        if (!TryStartSpecialLevel())
        {
            GameInitLoading.Instance.ShowRestoreTicketView();
        }
    }

    void OnRestoreTicketPostCloseEvent(RestoreTicketPostCloseEvent e)
    {
        TryStartSpecialLevel();
    }

    bool TryStartSpecialLevel()
    {
        bool result = UserStatusManager.Instance.GetChickTicket() > 0;
        if (result)
        {
            Close();
            GameInitLoading.Instance.EnterSpecialLevel();
        }
        return result;
    }
}
