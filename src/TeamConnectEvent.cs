/// <summary>
/// Marks a team-connect event; adds no members, only a distinct type over PelviRio.CitrusGameEvent.
/// </summary>
public class TeamConnectEvent:PelviRio.CitrusGameEvent{
}
