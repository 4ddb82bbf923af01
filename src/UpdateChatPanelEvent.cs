/// <summary>
/// Marks a chat-panel update event; adds no members, only a distinct type over
/// PelviRio.CitrusGameEvent.
/// </summary>
public class UpdateChatPanelEvent:PelviRio.CitrusGameEvent{
}
