using System;
using PelviRio;
using UnityEngine;
using Xunit;

/// <summary>The cheat panel and the log reporter.</summary>
public class CheatPanelTests : GameTest
{
	/// <summary>The game starts and the console opens the panel, as a scene's debug button hands its prefab to CheatPanelMain.ShowPanel.</summary>
	static void Open()
	{
		StartWith();
		Player.Click("CheatPanelMain.ShowPanel", "CheatPanelMain");
		Player.Wait(0.1f);
		Player.Click("CheatPanelMain.Show");
	}

	[Fact]
	public void ThePanelSetsTheLevelAddsCoinsAndChangesTheLanguage()
	{
		Open();
		// Outside a level its in-level buttons cannot be clicked.
		Assert.Contains("CheatPanelMain(Clone)/Panel/playingGroup/AddSteps: Button (not interactable)", Player.Show());

		Player.Type("LevelInput", "10");
		Player.Click("CheatPanelMain.OnChangeLevel");
		Assert.Equal(9, UserStatusManager.Instance.GetClearedLevel());

		// The second item of the list is the coins; 5000 until a count is typed.
		Player.Click("CheatPanelMain.DropDownChangeItemID", "1");
		Player.Click("CheatPanelMain.OnAddItem");
		Assert.Equal(25 + 5000, new UserItem(0).GetUserItemNumber(UserItemManager.diamondId));

		Player.Click("CheatPanelMain.SetFrench");
		CitrusEventManager.instance.Raise(new ShowMessageEvent("No_Ads_Available"));
		Player.Wait(1f);
		Assert.Contains("messageText: Text \"Aucune vidéo n'est prête, réessayez plus tard\"", Player.Show());

		Player.Click("CheatPanelMain.Hidden");
		Assert.DoesNotContain("LevelInput", Player.Show());
	}

	[Fact]
	public void InALevelItsLevelButtonsGiveMovesAndScore()
	{
		Play(1);
		Player.Click("CheatPanelMain.ShowPanel", "CheatPanelMain");
		Player.Wait(0.1f);
		Player.Click("CheatPanelMain.Show");
		Assert.Contains("CheatPanelMain(Clone)/Panel/playingGroup/AddSteps: Button" + Environment.NewLine, Player.Show());

		Player.Click("CheatPanelMain.OnAddSteps");
		Player.Click("CheatPanelMain.OnAddScores");
		string hub = Player.Show();
		Assert.Contains("GameMain/MoveNumber: Text \"15\"", hub);
		Assert.Contains("GameMain/ScoreNumber: Text \"5000\"", hub);
	}

	[Fact]
	public void AnEmptyOrNonNumberFieldDoesAsTheCodeParsesIt()
	{
		Open();
		UserStatusManager.Instance.SetIAPMax(7);

		// TryParse of nothing gives 0: the level cleared becomes -1; no stars for "abc".
		Player.Click("CheatPanelMain.OnChangeLevel");
		Assert.Equal(-1, UserStatusManager.Instance.GetClearedLevel());
		Player.Type("StarInput", "abc");
		Player.Click("CheatPanelMain.OnChangeStar");
		Assert.Equal(0, UserDataManager.Instance.LevelDataSave.GetLevelStarNum(0));
		// A count that is not a number keeps the one before.
		Player.Click("CheatPanelMain.InputItemCount", "x");
		Player.Click("CheatPanelMain.OnAddItem");
		Assert.Equal(5000 + 5000, UserItemManager.Instance.GetCount(UserItemManager.goldId));

		// int.Parse throws, and the IAP maximum stays.
		Player.Click("CheatPanelMain.SetIAPMax");
		Assert.IsType<FormatException>(Assert.Single(Engine.Errors));
		Engine.Errors.Clear();
		Assert.Equal(7, UserStatusManager.Instance.GetIAPMax());
	}

	[Fact]
	public void DeleteDataStartsTheNextLaunchAsANewPlayer()
	{
		Open();
		Player.Type("LevelInput", "10");
		Player.Click("CheatPanelMain.OnChangeLevel");
		Player.Click("CheatPanelMain.GetSkinCoins");
		UserStatusManager.Instance.SaveData();
		Assert.True(ES2.Exists(UserStatus.SaveName));

		Player.Click("CheatPanelMain.DeleteData");
		Assert.False(ES2.Exists(UserStatus.SaveName) || ES2.Exists(UserItem.SaveName));
		Restart();
		Assert.Equal(0, UserStatusManager.Instance.GetClearedLevel());
		Assert.Equal(0, UserItemManager.Instance.GetCount(5));
	}

	[Fact]
	public void TheReporterCollectsTheLogHiddenUntilOpened()
	{
		StartWith();
		Player.Click("ReporterPanelMain.Init", "ReporterPanelMain");
		Assert.DoesNotContain("Logs", Player.Show());
		Player.Click("GameInitLoading.OnStartLevel");

		Assert.Equal("called Reporter.Open", Player.Click("Reporter.Open"));
		Assert.Contains("ReporterPanelMain(Clone)/Logs: Text \"Polymer stand-in: no remote A/B config for prop_video\\n", Player.Show());
		Player.Click("Reporter.Close");
		Assert.DoesNotContain("Logs", Player.Show());
		// Sized for the 1080 pixel wide screen.
		Assert.Equal(new Vector2(16, 16), ReporterPanelMain.Instance.GetComponent<Reporter>().size);
	}
}
