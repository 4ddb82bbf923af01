using PelviRio;

/// <summary>
/// Carries no data; tells listeners to refresh the pack sale cells.
/// </summary>
public class UpdatePackCellEvent : CitrusGameEvent
{
}
