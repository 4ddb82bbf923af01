/// <summary>
/// Marks a team-panel update event; adds no members, only a distinct type over
/// PelviRio.CitrusGameEvent.
/// </summary>
public class UpdateTeamPanelEvent:PelviRio.CitrusGameEvent{
}
