using PelviRio;

/// <summary>
/// Carries no data; raised when a store purchase starts.
/// </summary>
public class StartPurchaseEvent : CitrusGameEvent
{
}
