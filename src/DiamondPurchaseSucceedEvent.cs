using PelviRio;

/// <summary>
/// Raised when a diamond purchase has been granted: the diamonds bought and whether unlimited
/// lives came with them.
/// </summary>
public class DiamondPurchaseSucceedEvent : CitrusGameEvent
{
	public bool bUnlimited;
	public int purchasePrice;

	public DiamondPurchaseSucceedEvent(bool bUnlimited, int purchasePrice)
	{
		this.bUnlimited = bUnlimited;
		this.purchasePrice = purchasePrice;
	}
}
