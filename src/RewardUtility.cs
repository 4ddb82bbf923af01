using System;

/// <summary>
/// Gives the rewards that wait for the player when the loading scene starts.
/// </summary>
public class RewardUtility
{
    static RewardUtility sSelf;
    public static RewardUtility Instance
    {
        get
        {
            if (sSelf == null)
            {
                sSelf = new RewardUtility();
            }
            return sSelf;
        }
    }

    public void GetReward()
    {
        throw new NotImplementedException();
    }
}
