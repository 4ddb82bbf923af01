/// <summary>
/// Kind of a MyReward. UIReward shows the image at index (int)type, and RewardList builds rewards
/// from these numbers in this order: coins, hammers, lives, unlimited lives (in hours), then the
/// three pre-game items. The hot pack rewards also use 7 and 8 for the battle items 402 and 403,
/// which no code names.
/// </summary>
public enum GiftType
{
    error = -1,
    Coins = 0,
    Hammers = 1,
    Lives = 2,
    UnlimitedLive = 3,
    PreItem1 = 4,
    PreItem2 = 5,
    PreItem3 = 6,
}
