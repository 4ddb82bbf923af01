using PelviRio;

/// <summary>
/// Asks for the battle item view of one item.
/// </summary>
public class BattleItemViewShowEvent : CitrusGameEvent
{
	public int itemId;

	public BattleItemViewShowEvent(int itemId)
	{
		this.itemId = itemId;
	}
}
