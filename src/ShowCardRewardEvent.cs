using PelviRio;

/// <summary>
/// Asks for the card reward view for the given day of the card.
/// </summary>
public class ShowCardRewardEvent : CitrusGameEvent
{
	public int Days;

	public ShowCardRewardEvent(int days)
	{
		Days = days;
	}
}
