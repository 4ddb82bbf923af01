using PelviRio;

/// <summary>
/// Carries no data; raised when a map gift reward has been collected.
/// </summary>
public class MapRewardCollectEvent : CitrusGameEvent
{
}
