using PelviRio;

/// <summary>
/// Tells listeners that the count of one battle item changed.
/// </summary>
public class UpdateBattleItemEvent : CitrusGameEvent
{
	public int itemId;

	public UpdateBattleItemEvent(int itemId)
	{
		this.itemId = itemId;
	}
}
