using System;
using UnityEngine;
using Xunit;

/// <summary>Lives refill and days roll over while the game runs.</summary>
public class LivesTests : GameTest
{
	[Fact]
	public void LivesOwedForTheTimeAwayAreGivenAtOnceOnLoadUpToTheMaximum()
	{
		// No lives left, the last refill three hours ago: six refills of 30 minutes owed, five given.
		UserItemManager.Instance.TryRemoveItem(GameConstant.StaminaItemID, 5);
		Restart();
		long refilled = DateTime.UtcNow.AddHours(-3).Ticks;
		UserStatus status = new UserStatus(0);
		status.Status[(int)UserStatus.StatusType.StaminaTicksUTC] = refilled;
		status.Save();
		Player.LoadScene("GameInitLoading");
		Player.Wait(4f);

		// The menu has just come up, and the heart is full.
		Assert.Contains("Heart/staminaText: Text \"5\"", Player.Show());
		Assert.Equal(5, new UserItem(0).GetUserItemNumber(GameConstant.StaminaItemID));
		Assert.Equal(refilled + 5 * 30 * TimeSpan.TicksPerMinute, new UserStatus(0).Status[(int)UserStatus.StatusType.StaminaTicksUTC]);
	}

	[Fact]
	public void ADayLaterIsANewDayThatResetsTheDailyCountsOnce()
	{
		UserSocialManager.Instance.SocialSave.ReceiveStaminaCount = 3;
		UserSocialManager.Instance.SocialSave.Save();
		Restart();
		StartWith((UserStatus.StatusType.CurrentDay, DateTime.Now.AddDays(-1).Day),
			(UserStatus.StatusType.FeedbackTimesDaily, 10), (UserStatus.StatusType.AdFreeStaminaTime, 5),
			(UserStatus.StatusType.ChickTicket, 0), (UserStatus.StatusType.ChickTick, DateTime.Now.AddHours(-9).Ticks));

		Assert.False(UserStatusManager.Instance.IsANewDay());
		Assert.Equal(0, UserStatusManager.Instance.GetFeedbackDaily());
		Assert.Equal(0, new UserStatus(0).Status[(int)UserStatus.StatusType.AdFreeStaminaTime]);
		Assert.Equal(0, new UserSocial(0).ReceiveStaminaCount);
		Assert.Equal(GameConstant.TicketLimit, UserStatusManager.Instance.GetChickTicket());

		// The same day goes on: nothing is reset again.
		UserStatusManager.Instance.SetFeedbackDaily(4);
		Player.Wait(6);
		Assert.Equal(4, UserStatusManager.Instance.GetFeedbackDaily());
	}

	[Fact]
	public void AnUploadAtOnceStartsTheTimerOfTheNextCheckAgain()
	{
		// A hammer used uploads at once for a player with an account; a minute and a half later another.
		UserItemManager.Instance.AddItem(UserItemManager.hammerId, 2);
		Play(1);
		UserStatusManager.Instance.SetCurrentUserFBId("10");
		const string Upload = "Game server stand-in: upload";
		foreach (float wait in new[] { 60f, 30f })
		{
			Player.Click("Hammer");
			Assert.Contains(Upload, Logged(() => Player.Click("Node_2_2")));
			Player.Wait(wait);
		}
		// The next check comes two minutes after the second upload, not after the first.
		Assert.DoesNotContain(Upload, Logged(() => Player.Wait(50f)));
		Assert.Contains(Upload, Logged(() => Player.Wait(60f)));
	}
}
