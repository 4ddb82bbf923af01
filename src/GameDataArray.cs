using System.Collections.Generic;

/// <summary>A numbered list of values from the "Array" table (see GameArrayManager).</summary>
public class GameDataArray : GameDataManager.IDataWrapper
{
    public int Id { get; set; }
    public List<int> Value { get; set; } = new List<int>();
}
