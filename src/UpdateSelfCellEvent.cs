/// <summary>
/// Marks a self-cell update event; adds no members, only a distinct type over
/// PelviRio.CitrusGameEvent.
/// </summary>
public class UpdateSelfCellEvent:PelviRio.CitrusGameEvent{
}
