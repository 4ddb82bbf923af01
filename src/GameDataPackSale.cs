using System.Collections.Generic;

/// <summary>A pack sale offer from the "PackSale" table.</summary>
public class GameDataPackSale : GameDataManager.IDataWrapper
{
    public int Id { get; set; }
    /// <summary>Store product id.</summary>
    public string PlayId { get; set; }
    /// <summary>Price in cents.</summary>
    public int Price { get; set; }
    /// <summary>Price before the discount, in cents.</summary>
    public int OriginalPrice { get; set; }
    /// <summary>Discount shown, in tens of percent.</summary>
    public int LableIndex { get; set; }
    /// <summary>Hours the offer lasts.</summary>
    public int Duration { get; set; }
    /// <summary>Coins, hours of unlimited lives, hammers; missing entries are none.</summary>
    public List<int> Counts { get; set; } = new List<int>();
}
