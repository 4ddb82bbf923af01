using PelviRio;

/// <summary>
/// Carries no data; tells listeners that the cleared level changed.
/// </summary>
public class UpdateLevelEvent : CitrusGameEvent
{
}
