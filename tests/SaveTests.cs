/*
 * Checks that progress survives a restart by writing state, restarting, and reading it back
 * through the managers. Save files are changed directly through `EditSave`, which parses a file in
 * `SaveFolder` as JSON, lets the test edit it, and writes it back. This is used to remove tags,
 * which must then load their defaults, and to shorten the status array, which must be padded.
 * Setting the last login time on disk checks that logins count once per day and that the run of
 * consecutive days carries on or restarts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json.Nodes;
using Xunit;

/// <summary>Progress is saved and loaded.</summary>
public class SaveTests : GameTest
{
	/// <summary>
	/// The file must already exist, so callers save or restart before editing; the edit is written
	/// back whole before the next Restart reads it.
	/// </summary>
	void EditSave(string file, Action<JsonObject> edit)
	{
		string path = Path.Combine(SaveFolder, file);
		JsonObject save = JsonNode.Parse(File.ReadAllText(path)).AsObject();
		edit(save);
		File.WriteAllText(path, save.ToJsonString());
	}

	[Fact]
	public void CoinsAClearedLevelAndAnUnfinishedPurchaseSurviveARestart()
	{
		UserItemManager.Instance.AddReward(new MyReward { type = GiftType.Coins, value = 120 });
		Assert.True(UserItemManager.Instance.TryRemoveItem(UserItemManager.diamondId, 45));
		UserStatusManager.Instance.SetClearedLevel(1);
		UserDataManager.Instance.LevelDataSave.SetLevelStarNum(0, 3);
		UserStatusManager.Instance.SetName("Ann");
		UserSocialManager.Instance.SocialSave.SetIAPData(new IAPData("r1", "coins", IAPData.IAPState.FinishPurchase, -1, new Dictionary<string, string> { { "t", "x" } }));

		Restart();

		// Starting 25 plus the 120 reward minus the 45 removed gives 100.
		Assert.Equal(25 + 120 - 45, UserItemManager.Instance.GetCount(UserItemManager.diamondId));
		// The total counts the 45 coins removed, not the 120 granted.
		Assert.Equal(45, UserStatusManager.Instance.GetTotalCoins());
		Assert.Equal(1, UserStatusManager.Instance.GetClearedLevel());
		Assert.Equal(3, UserDataManager.Instance.LevelDataSave.GetLevelStarNum(0));
		Assert.Equal("Ann", UserStatusManager.Instance.GetName());
		// A purchase saved in the `FinishPurchase` state is still waiting for its receipt after
		// the restart.
		Assert.True(UserSocialManager.Instance.SocialSave.ReceiptWaiting("r1"));
		Assert.Equal("x", UserSocialManager.Instance.SocialSave.VerityIAPDic["r1"].tokens["t"]);
	}

	[Fact]
	public void ATagMissingFromTheSaveLoadsItsDefault()
	{
		UserItemManager.Instance.AddItem(UserItemManager.goldId, 70);
		UserStatusManager.Instance.SetClearedLevel(4);
		UserStatusManager.Instance.SetMusicToggle(0);
		UserStatusManager.Instance.SetName("Ann");
		UserStatusManager.Instance.SaveData();

		// Removing these tags makes the load fall back to defaults: 5000 gold, 25 diamonds, level
		// 0, music on, empty name.
		EditSave(UserItem.SaveName, save => save.Remove("UserItems_0"));
		EditSave(UserStatus.SaveName, save =>
		{
			save.Remove("PlayerStatus_0");
			save.Remove("Name_0");
		});
		Restart();

		// The starting grant, cleared level 0 and music on, as Reset gives them.
		Assert.Equal(5000, UserItemManager.Instance.GetCount(UserItemManager.goldId));
		Assert.Equal(25, UserItemManager.Instance.GetCount(UserItemManager.diamondId));
		Assert.Equal(0, UserStatusManager.Instance.GetClearedLevel());
		Assert.True(UserStatusManager.Instance.GetMusicToggle());
		Assert.Equal(string.Empty, UserStatusManager.Instance.GetName());
	}

	[Fact]
	public void OldSavesArePaddedAndLoginsCountOncePerDay()
	{
		UserStatusManager.Instance.SetClearedLevel(7);
		UserStatusManager.Instance.SaveData();
		EditSave(UserStatus.SaveName, save =>
		{
			JsonArray status = save["PlayerStatus_0"].AsArray();
			// The status array is cut to `ChickTicket` entries, dropping that entry and all after
			// it; loading pads them, and the chick ticket comes back as 5.
			while (status.Count > (int)UserStatus.StatusType.ChickTicket)
				status.RemoveAt(status.Count - 1);
		});
		Restart();
		UserStatusManager.Instance.RefreshStatus();
		Assert.Equal(7, UserStatusManager.Instance.GetClearedLevel());
		Assert.Equal(5, UserStatusManager.Instance.GetChickTicket());

		// Two logins on one day count once.
		UserStatusManager.Instance.CheckLogin();
		UserStatusManager.Instance.CheckLogin();
		Assert.Equal(1, UserStatusManager.Instance.GetAccumulateLogin());

		// Yesterday's login carries the run of days on; a day missed starts it again.
		Assert.Equal(2, LoginAfterLastLoginDaysAgo(1));
		Assert.Equal(1, LoginAfterLastLoginDaysAgo(2));
		Assert.Equal(3, UserStatusManager.Instance.GetAccumulateLogin());
	}

	/// <summary>Starts the game with the last login that many days ago; gives the consecutive login days it saves.</summary>
	long LoginAfterLastLoginDaysAgo(int days)
	{
		// Midnight of the day that many days back, from `UnbiasedTime`, so the day count does not
		// depend on the hour.
		EditSave(UserStatus.SaveName, save =>
			save["PlayerStatus_0"][(int)UserStatus.StatusType.LastLoginTime] = UnbiasedTime.Instance.Now().Date.AddDays(-days).Ticks);
		Restart();
		UserStatusManager.Instance.CheckLogin();
		long consecutive = 0;
		// The run is read from the saved file, so it checks what `CheckLogin` wrote.
		EditSave(UserStatus.SaveName, save => consecutive = (long)save["PlayerStatus_0"][(int)UserStatus.StatusType.ConsecutiveLogin]);
		return consecutive;
	}
}
