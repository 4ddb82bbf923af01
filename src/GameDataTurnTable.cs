/// <summary>A slot of the spin wheel from the "TurnTable" table: Number of item Reward.</summary>
public class GameDataTurnTable : GameDataManager.IDataWrapper
{
    public int Id { get; set; }
    /// <summary>Item id; 1001 is unlimited lives, in hours.</summary>
    public int Reward { get; set; }
    public int Number { get; set; }
}
