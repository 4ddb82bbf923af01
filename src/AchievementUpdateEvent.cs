using PelviRio;

/// <summary>
/// Carries no data; tells listeners that achievement progress changed.
/// </summary>
public class AchievementUpdateEvent : CitrusGameEvent
{
}
