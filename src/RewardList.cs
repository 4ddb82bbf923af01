using System.Collections.Generic;

/// <summary>Rewards given together (shown in one reward view), kept in the player's save until claimed.</summary>
public class RewardList
{
    public List<MyReward> list { get; set; } = new List<MyReward>();

    public RewardList()
    {
    }

    /// <summary>values[i] of gift type i; gift types with no amount are left out.</summary>
    public RewardList(int[] values)
    {
        for (int i = 0; i < values.Length; ++i)
        {
            Add(i, values[i]);
        }
    }

    /// <summary>values[i] of gift type types[i]; gift types with no amount are left out.</summary>
    public RewardList(int[] types, int[] values)
    {
        for (int i = 0; i < types.Length; ++i)
        {
            Add(types[i], values[i]);
        }
    }

    private void Add(int type, int value)
    {
        if (value == 0)
        {
            return;
        }
        MyReward reward = new MyReward();
        reward.type = (GiftType)type;
        reward.value = value;
        list.Add(reward);
    }
}
