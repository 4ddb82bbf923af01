/// <summary>
/// Marks an update-request event; adds no members, only a distinct type over
/// PelviRio.CitrusGameEvent.
/// </summary>
public class UpdateRequestEvent:PelviRio.CitrusGameEvent{
}
