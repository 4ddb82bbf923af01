using System.Collections.Generic;

/// <summary>A gift of the world map from the "MapReward" table.</summary>
public class GameDataMapReward : GameDataManager.IDataWrapper
{
    public class MapRewardData
    {
        /// <summary>Reward types, with the amounts at the same index in Count.</summary>
        public List<int> Content { get; set; } = new List<int>();
        public List<int> Count { get; set; } = new List<int>();
    }

    public int Id { get; set; }
    public MapRewardData mapReward { get; set; } = new MapRewardData();
}
