using PelviRio;

/// <summary>
/// Carries no data; raised when the player has logged out of Facebook.
/// </summary>
public class FacebookLogOutEvent : CitrusGameEvent
{
}
