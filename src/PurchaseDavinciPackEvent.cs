using PelviRio;

/// <summary>
/// Carries no data; raised when the Davinci pack has been bought.
/// </summary>
public class PurchaseDavinciPackEvent : CitrusGameEvent
{
}
