/// <summary>
/// Kind of a Facebook request in the mailbox: a friend asking for stamina or to unlock a level, or
/// a friend's answer to the player's own request.
/// </summary>
public enum MailType
{
    RequestStamina,
    RequestUnlockLevel,
    StaminaResult,
    UnlockResult,
}
