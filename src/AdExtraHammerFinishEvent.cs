/// <summary>
/// Marker event with no data. Only its type matters to listeners.
/// </summary>
public class AdExtraHammerFinishEvent : PelviRio.CitrusGameEvent
{
}
