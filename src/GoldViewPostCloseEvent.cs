using PelviRio;

/// <summary>
/// Carries no data; raised after the gold shop has closed.
/// </summary>
public class GoldViewPostCloseEvent : CitrusGameEvent
{
}
