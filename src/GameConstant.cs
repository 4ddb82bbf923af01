/// <summary>Fixed numbers of the game.</summary>
public static class GameConstant
{
    /// <summary>Item id of the lives.</summary>
    public const int StaminaItemID = 4;

    /// <summary>Seconds between automatic uploads of the player's data.</summary>
    public const int AutoUploadDataDuration = 120;

    /// <summary>Levels in one period of the chick event.</summary>
    public const int StarsPeriodLength = 10;

    /// <summary>Event tickets a player holds when full, as a new player starts with.</summary>
    public const int TicketLimit = 3;

    /// <summary>The seasonal event runs every week for EventDays days from EventStartDay.</summary>
    public const System.DayOfWeek EventStartDay = System.DayOfWeek.Friday;
    public const int EventDays = 3;

    /// <summary>Minutes of unlimited lives that a coin product marked Unlimited gives.</summary>
    public const int DiamondUnlimitedMinutes = 120;
}
