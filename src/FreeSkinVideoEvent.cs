using PelviRio;

/// <summary>
/// Carries no data; raised when the rewarded video for the free skin has been watched.
/// </summary>
public class FreeSkinVideoEvent : CitrusGameEvent
{
}
