/// <summary>A coin product of the shop from the "Diamond" table, found by its store item id.</summary>
public class GameDataDiamond : GameDataManager.IDataWrapper
{
    public class DiamondInformation
    {
        /// <summary>Coins granted.</summary>
        public int Diamond { get; set; }
        /// <summary>Price in dollars.</summary>
        public float Price { get; set; }
        /// <summary>1 when the product also gives unlimited lives.</summary>
        public int Unlimited { get; set; }
    }

    public int Id { get; set; }
    /// <summary>Store product id.</summary>
    public string ItemId { get; set; }
    public DiamondInformation diamondInformation { get; set; } = new DiamondInformation();
}
