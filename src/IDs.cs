/// <summary>
/// Item ids tracked by analytics. COIN, DIAMOND, HEART and ENERGY are UserItemManager's goldId,
/// diamondId, loveId and staminaId, HAMMER its hammerId. The six tracked items after HAMMER are
/// not named elsewhere: they take, in order, the other tracked item ids (battle items 402, 403,
/// pre-level items 501 to 503, crystal 601); unclear.
/// </summary>
public enum IDs
{
    COIN = 0,
    DIAMOND = 1,
    HEART = 2,
    ENERGY = 4,
    HAMMER = 401,
    GOLDBAR = 402,
    FIRE = 403,
    TEMPERING_STONE = 501,
    DICE = 502,
    FORGE_BOX = 503,
    ENERGY_BOTTLE = 601,
}
