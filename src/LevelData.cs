using System.Collections.Generic;

/// <summary>
/// A level, from Resources/Levels/&lt;Id&gt;.json: its board, moves, targets and star scores.
/// </summary>
public class LevelData : GameDataManager.IDataWrapper
{
    public class TargetData
    {
        public GameMain.TargetType Type { get; set; }
        public int Count { get; set; }
    }

    /// <summary>Level number, from 1.</summary>
    public int Id { get; set; }

    /// <summary>Columns of the board.</summary>
    public int Width { get; set; }

    /// <summary>Rows of the board.</summary>
    public int Height { get; set; }

    /// <summary>The colours the board is filled with, drawn at random (UnityEngine.Random).</summary>
    public List<PuzzleNodeInstance.NodeValue> Colors { get; set; } = new List<PuzzleNodeInstance.NodeValue>();

    /// <summary>Moves the player has.</summary>
    public int Moves { get; set; }

    public List<TargetData> Targets { get; set; } = new List<TargetData>();

    /// <summary>The scores that give one, two and three stars.</summary>
    public List<int> StarScores { get; set; } = new List<int>();
}
