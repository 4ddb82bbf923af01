using PelviRio;

/// <summary>
/// Carries no data; raised when the remove-ads purchase has been granted.
/// </summary>
public class FinishNoAdsPurchaseEvent : CitrusGameEvent
{
}
