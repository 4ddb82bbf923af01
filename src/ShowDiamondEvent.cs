using PelviRio;

/// <summary>
/// Asks for the diamond shop. bFromSaleBanner is true when it is opened from the sale banner
/// (the starter pack trigger).
/// </summary>
public class ShowDiamondEvent : CitrusGameEvent
{
	public bool bFromSaleBanner;

	public ShowDiamondEvent(bool bFromSaleBanner)
	{
		this.bFromSaleBanner = bFromSaleBanner;
	}
}
