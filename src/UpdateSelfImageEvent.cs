using PelviRio;

/// <summary>
/// Carries no data; raised when the player's own Facebook picture has been fetched.
/// </summary>
public class UpdateSelfImageEvent : CitrusGameEvent
{
}
