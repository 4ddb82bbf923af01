using PelviRio;

/// <summary>
/// Carries no data; raised after the diamond shop has closed.
/// </summary>
public class DiamondViewPostCloseEvent : CitrusGameEvent
{
}
