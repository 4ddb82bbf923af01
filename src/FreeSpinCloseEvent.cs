using PelviRio;

/// <summary>
/// Carries no data; raised when the free-spin video was closed without reward.
/// </summary>
public class FreeSpinCloseEvent : CitrusGameEvent
{
}
