using System.Collections.Generic;

/// <summary>A quest tier from the "Quest" table, one per cleared level from 0.</summary>
public class GameDataQuest : GameDataManager.IDataWrapper
{
    public int Id { get; set; }
    /// <summary>By number of quest items (1 to 4): the weights (in percent) of each minimum count.</summary>
    public Dictionary<int, List<int>> typeDict { get; set; } = new Dictionary<int, List<int>>();
    public int min_time { get; set; }
}
