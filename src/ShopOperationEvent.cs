using PelviRio;

/// <summary>
/// Carries no data; raised when the player operates a shop cell.
/// </summary>
public class ShopOperationEvent : CitrusGameEvent
{
}
