using PelviRio;

/// <summary>
/// Carries no data; raised when a store purchase has finished.
/// </summary>
public class FinishPurchaseEvent : CitrusGameEvent
{
}
