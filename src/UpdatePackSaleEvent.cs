using PelviRio;

/// <summary>
/// Carries no data; tells listeners to refresh the pack sale.
/// </summary>
public class UpdatePackSaleEvent : CitrusGameEvent
{
}
