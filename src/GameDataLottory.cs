using System.Collections.Generic;

/// <summary>A result of the claw machine from the "Lottory" table (Ids from 0).</summary>
public class GameDataLottory : GameDataManager.IDataWrapper
{
    public int Id { get; set; }
    /// <summary>"Paid" or "Free", as GameLottoryManager.LottoryType names.</summary>
    public string LottoryType { get; set; }
    /// <summary>Item ids, with the counts at the same index in RewardNumber.</summary>
    public List<int> RewardContent { get; set; } = new List<int>();
    public List<int> RewardNumber { get; set; } = new List<int>();
    /// <summary>1 big prize, 2 skill, 3 item, 4 coins, 5 character.</summary>
    public int RewardType { get; set; }
}
