using System.Collections.Generic;

/// <summary>A day of the login bonus from the "LoginBonus" table (Id 0 to 6).</summary>
public class GameDataLoginBonus : GameDataManager.IDataWrapper
{
    public int Id { get; set; }
    /// <summary>Item ids, with the counts at the same index in RewardCounts.</summary>
    public List<int> RewardIds { get; set; } = new List<int>();
    public List<int> RewardCounts { get; set; } = new List<int>();
}
