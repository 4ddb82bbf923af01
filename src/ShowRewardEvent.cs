using System.Collections.Generic;
using PelviRio;

/// <summary>
/// Asks for the reward popup for the listed items; ItemCounts[i] is the count of ItemIds[i].
/// </summary>
public class ShowRewardEvent : CitrusGameEvent
{
	public List<int> ItemIds;
	public List<int> ItemCounts;

	public ShowRewardEvent(int itemId, int itemCount)
	{
		ItemIds = new List<int> { itemId };
		ItemCounts = new List<int> { itemCount };
	}

	public ShowRewardEvent(List<int> itemIds, List<int> itemCounts)
	{
		ItemIds = itemIds;
		ItemCounts = itemCounts;
	}
}
