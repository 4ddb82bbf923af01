using System.Collections.Generic;

/// <summary>A reward tier of the seasonal event from the "Event" table: reached at Flower sunflowers.</summary>
public class GameDataEvent : GameDataManager.IDataWrapper
{
    public int Id { get; set; }
    public int Flower { get; set; }
    /// <summary>Reward item ids, with the counts at the same index in Count.</summary>
    public List<int> Reward { get; set; } = new List<int>();
    public List<int> Count { get; set; } = new List<int>();
}
