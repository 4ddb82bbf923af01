/// <summary>
/// One reward: its kind and amount (hours for GiftType.UnlimitedLive). It is saved inside a
/// RewardList; a reward whose kind was never set stays GiftType.error.
/// </summary>
public class MyReward
{
    public GiftType type = GiftType.error;
    public int value;
}
