using System;
using System.Collections.Generic;
using PelviRio;
using UnityEngine;
using Xunit;

/// <summary>J2: lives refill and days roll over while the game runs; the sound follows its toggles.</summary>
public class LivesTests : GameTest
{
	/// <summary>The save of a returning player, then the start-up's data load and GameUpdateMain.</summary>
	static void Start(Action<UserStatus> save)
	{
		UserStatus status = new UserStatus(0);
		save(status);
		status.Save();
		GDEDataManagerEx.InitData("assets/abbundlesource/gde_data");
		GameUpdateMain main = GameUpdateMain.Instance;
	}

	[Fact]
	public void LivesComeBackOneASecondUpToTheMaximum()
	{
		// Four of five lives spent, the last refill three hours ago.
		long refilled = DateTime.UtcNow.AddHours(-3).Ticks;
		Start(s => s.Status[(int)UserStatus.StatusType.StaminaTicksUTC] = refilled);
		UserItemManager.Instance.TryRemoveItem(GameConstant.StaminaItemID, 4);

		List<int> lives = new List<int>();
		Player.Wait(0.5f);
		for (int i = 0; i < 6; i++)
		{
			lives.Add(UserItemManager.Instance.GetCount(GameConstant.StaminaItemID));
			Player.Wait(1);
		}
		Assert.Equal(new[] { 2, 3, 4, 5, 5, 5 }, lives);
		// Saved: the lives, and the clock moved on by four refills of 30 minutes.
		Assert.Equal(5, new UserItem(0).GetUserItemNumber(GameConstant.StaminaItemID));
		Assert.Equal(refilled + 4 * 30 * TimeSpan.TicksPerMinute, new UserStatus(0).Status[(int)UserStatus.StatusType.StaminaTicksUTC]);
	}

	[Fact]
	public void ANewDayResetsTheDailyCountsOnceAndRefillsChickTickets()
	{
		Start(s =>
		{
			s.Status[(int)UserStatus.StatusType.CurrentDay] = DateTime.Now.AddDays(-1).Day;
			s.Status[(int)UserStatus.StatusType.FeedbackTimesDaily] = 10;
			s.Status[(int)UserStatus.StatusType.AdFreeStaminaTime] = 5;
			s.Status[(int)UserStatus.StatusType.ChickTicket] = 0;
			s.Status[(int)UserStatus.StatusType.ChickTick] = DateTime.Now.AddHours(-9).Ticks;
		});
		UserSocialManager.Instance.SocialSave.ReceiveStaminaCount = 3;

		Player.Wait(0.5f);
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
	public void MusicAndSoundFollowTheSavedToggles()
	{
		GameSoundManager sound = new GameObject("Sound").AddComponent<GameSoundManager>();
		UserStatusManager.Instance.SetMusicToggle(0);
		UserStatusManager.Instance.SetSoundToggle(0);
		sound.PlayBGM();
		sound.PlaySFX("click");
		CitrusEventManager.instance.Raise(new MusicVolumeEvent(1, 0.5f));
		Player.Wait(1);
		Assert.Equal(0f, sound.MusicVolume);
		Assert.Null(sound.LastSound);

		UserStatusManager.Instance.SetMusicToggle(1);
		UserStatusManager.Instance.SetSoundToggle(1);
		sound.PlaySFX("click");
		CitrusEventManager.instance.Raise(new MusicVolumeEvent(0.5f, 0.5f));
		Player.Wait(0.25f);
		Assert.InRange(sound.MusicVolume, 0.1f, 0.4f);
		Player.Wait(0.5f);
		Assert.Equal(0.5f, sound.MusicVolume);
		Assert.Equal("click", sound.LastSound);
	}
}
