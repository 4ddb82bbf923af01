using PelviRio;

/// <summary>
/// Carries no data; raised when the rewarded video watched from the coin shop has finished.
/// </summary>
public class AdCoinShopFinishEvent : CitrusGameEvent
{
}
