/// <summary>An item from the "Item" table.</summary>
public class GameDataItem : GameDataManager.IDataWrapper
{
    /// <summary>
    /// Values of Type. Only types 6 and 7 are skin items (UserItemManager.TryToExchangeOrAdd gives
    /// typeId = Type - 5 for them, and 2 for a coupon), hence ThemeFragment 6 and AllyCoupon 7.
    /// Food (what the kitchen cooks and quests ask for) is the data file's choice.
    /// </summary>
    public enum ItemType
    {
        Food = 3,
        ThemeFragment = 6,
        AllyCoupon = 7,
    }

    public int Id { get; set; }
    public int Type { get; set; }
    /// <summary>For skin items, the pet (character) id.</summary>
    public int Value { get; set; }
    /// <summary>Coins given for a duplicate.</summary>
    public int SellValue { get; set; }
    /// <summary>Resources path of the icon sprite.</summary>
    public string Icon { get; set; }
    public string Name { get; set; }
    public string Desc { get; set; }
    /// <summary>Coins one costs in the battle item view.</summary>
    public int Price { get; set; }
    /// <summary>Level from which the item is unlocked.</summary>
    public int Rarity { get; set; }
}
