using PelviRio;

/// <summary>
/// Carries no data; tells listeners to refresh the mail list.
/// </summary>
public class UpdateMailEvent : CitrusGameEvent
{
}
