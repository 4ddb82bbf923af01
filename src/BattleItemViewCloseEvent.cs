using PelviRio;

/// <summary>
/// Raised when the battle item view of one item has closed.
/// </summary>
public class BattleItemViewCloseEvent : CitrusGameEvent
{
	public int itemId;

	public BattleItemViewCloseEvent(int itemId)
	{
		this.itemId = itemId;
	}
}
