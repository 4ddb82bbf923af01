using System.Collections.Generic;

/// <summary>A level from the "Level" table: its targets.</summary>
public class LevelData : GameDataManager.IDataWrapper
{
    public class TargetData
    {
        public GameMain.TargetType Type { get; set; }
        public int Count { get; set; }
    }

    /// <summary>Level number, from 1.</summary>
    public int Id { get; set; }
    public List<TargetData> Targets { get; set; } = new List<TargetData>();
}
