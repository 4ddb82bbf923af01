using PelviRio;

/// <summary>
/// Carries no data; raised when a purchase brings no unlimited lives, in place of showing the unlimited view.
/// </summary>
public class CloseUnlimitedViewEvent : CitrusGameEvent
{
}
