using PelviRio;

/// <summary>
/// Carries no data; raised when the free-spin video has been watched.
/// </summary>
public class FreeSpinEvent : CitrusGameEvent
{
}
