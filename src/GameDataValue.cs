/// <summary>A numbered setting from the "Value" table (see GameValueManager).</summary>
public class GameDataValue : GameDataManager.IDataWrapper
{
    public int Id { get; set; }
    public int Value { get; set; }
}
