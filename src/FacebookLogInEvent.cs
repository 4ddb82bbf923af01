using PelviRio;

/// <summary>
/// Carries no data; raised when a Facebook login has completed.
/// </summary>
public class FacebookLogInEvent : CitrusGameEvent
{
}
