using PelviRio;

/// <summary>
/// Carries no data; tells listeners that the event ticket count changed.
/// </summary>
public class UpdateTicketEvent : CitrusGameEvent
{
}
