using PelviRio;

/// <summary>
/// Asks for the reward view with the rewards of a purchase.
/// </summary>
public class ShowRewardViewEvent : CitrusGameEvent
{
	public RewardList rewardList;

	public ShowRewardViewEvent(RewardList rewardList)
	{
		this.rewardList = rewardList;
	}
}
