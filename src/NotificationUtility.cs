using System;

/// <summary>
/// Local notifications of the game (stamina refilled, come back reminders).
/// </summary>
public class NotificationUtility
{
    private static NotificationUtility sSelf = null;

    /// <summary>
    /// This is a lazy singleton with no locking. It is meant to be used from the main thread only.
    /// </summary>
    public static NotificationUtility Instance
    {
        get
        {
            if (sSelf == null)
            {
                sSelf = new NotificationUtility();
            }
            return sSelf;
        }
    }

    /// <summary>
    /// Cancels the scheduled notifications and schedules them again from the current state.
    /// </summary>
    public void ResetAllNotification()
    {
        // A desktop player has no local notification service, so nothing is cancelled or
        // scheduled; the reset is logged with the player's notification setting.
        GameDebug.Log("Notifications reset (" + (UserStatusManager.Instance.GetNotificationToggle() ? "on" : "off") + "): no local notifications on this player");
    }
}
