using System.Collections.Generic;
using System.IO;
using System.Linq;
using PelviRio;
using UnityEngine;
using Xunit;

/// <summary>Facebook (without the tester's file the sign-in stand-in refuses), and friends, help and mail from that file.</summary>
public class SocialTests : GameTest
{
	const string Refused = "CommonPopUpView/messageText: Text \"Could not connect to Facebook, try again later\"";
	const string Ann = """{"id":"11","name":"Ann","picture":"","progress":4,"stars":[3,3],"scores":[0,900],"sunflower":30}""";
	const string Bob = """{"id":"12","name":"Bob","picture":"","progress":6,"stars":[2],"scores":[0,1500],"sunflower":0}""";
	const string Life = "176965022769387";
	/// <summary>The tester's facebook.json: the player's account, two friends and three mails from them.</summary>
	const string Account = $$"""
		{"id":"10","name":"Mia","friends":[{{Ann}},{{Bob}}],"mail":[{"id":"m1","from":{"id":"11","name":"Ann"},"object":{"id":"{{Life}}"},"action_type":"send"},
		{"id":"m2","from":{"id":"12","name":"Bob"},"object":{"id":"{{Life}}"},"action_type":"askfor"},{"id":"m3","from":{"id":"11","name":"Ann"},"object":{"id":"1743495825970868"},"action_type":"askfor","data":"2"}]}
		""";

	/// <summary>A view's prefab, as the game loads its popups: hidden until shown.</summary>
	static T Load<T>(string prefab) where T : Component
	{
		return GameAssetManager.LoadUIGameObject("Menu/" + prefab, false).GetComponent<T>();
	}

	static int Coins { get { return UserItemManager.Instance.GetCount(1); } }

	static int Lives { get { return UserItemManager.Instance.GetCount(4); } }

	/// <summary>A life is spent, as a level costs one: the refill timer starts from now.</summary>
	static void SpendALife()
	{
		UserStatusManager.Instance.ResetTicks(UserStatus.StatusType.StaminaTicksUTC);
		UserItemManager.Instance.TryRemoveItem(4, 1);
	}

	/// <summary>The rows the mail scene lists.</summary>
	static string[] Mail()
	{
		return Player.Show().Split('\n').Where(l => l.Contains("mailItem(Clone)/nameText")).Select(l => l.Split('"')[1]).ToArray();
	}

	[Fact]
	public void ConnectingToFacebookIsRefusedWithoutReward()
	{
		// From five levels cleared on, the start offers to connect, once.
		string shown = StartWith((UserStatus.StatusType.MainLevel, 5));
		Assert.Contains("FBConnectView(Clone)/title: Text \"Connect to Facebook\"", shown);
		Assert.Contains("FBConnectView(Clone)/SignIn/label: Text \"Connect\"", shown);
		int coins = Coins;
		Assert.Equal("called UIFBConnectView.SignIn", Player.Click("UIFBConnectView.SignIn"));
		Player.Wait(1f);
		Assert.Contains(Refused, Player.Show());
		Player.Click("CommonPopUpView/closeButton");
		Assert.StartsWith("clicked", Player.Click("FBConnectView(Clone)/Close"));
		Player.Wait(1f);
		Assert.Equal("no active UIFBConnectView", Player.Click("UIFBConnectView.SignIn"));
		Assert.False(NetworkHost.Instance.HaveFinishLogIn());
		Assert.Equal(coins, Coins);
		Assert.Equal(0, UserStatusManager.Instance.GetFacebookReward());
		Assert.Equal(1, UserStatusManager.Instance.GetFacebookConnectTime());
	}

	[Fact]
	public void TriggerRefusesAndTheLikeIsPaidOnceAtTheNextStart()
	{
		StartWith();
		int coins = Coins;
		UIFacebookTriggerView trigger = Load<UIFacebookTriggerView>("FacebookTriggerView");
		trigger.Show();
		Player.Wait(1f);
		Assert.Contains("FacebookTriggerView(Clone)/earning: Text \"+200\"", Player.Show());
		Player.Click("UIFacebookTriggerView.LogIn");
		Player.Wait(1f);
		Assert.Contains(Refused, Player.Show());
		Assert.True(trigger.gameObject.activeSelf);
		Assert.Equal(coins, Coins);

		List<string> log = new List<string>();
		Application.LogCallback logged = (message, trace, type) => log.Add(message);
		Application.logMessageReceived += logged;
		Load<UIFBLikeView>("FBLikeView").Show();
		Player.Wait(1f);
		Player.Click("UIFBLikeView.ShowFBPage");
		Application.logMessageReceived -= logged;
		Assert.Contains("OpenURL https://www.facebook.com/examplegamepage", log);
		Assert.Equal(100, UserStatusManager.Instance.GetFBLikeReward());
		Assert.Equal(coins, Coins);

		// The like is paid at the next start, once.
		Restart();
		Player.LoadScene("GameInitLoading");
		Player.Wait(8f);
		Assert.Equal(coins + 100, Coins);
		Restart();
		Player.LoadScene("GameInitLoading");
		Player.Wait(8f);
		Assert.Equal(coins + 100, Coins);
	}

	[Fact]
	public void FriendsViewOpensEmptyWithoutTheAccountThenListsItsFriendsWhoCanBeAskedToUnlockAWorld()
	{
		File.WriteAllText(Path.Combine(SaveFolder, "facebook.json"), Account);
		StartWith();
		UserDataManager.Instance.LevelDataSave.SetLevelScores(1, 700);
		UIFriendsView view = Load<UIFriendsView>("FriendsView");
		view.Show(2);
		Player.Wait(4f);
		Assert.DoesNotContain("friendPrefab", Player.Show());
		view.Close();

		UserStatusManager.Instance.SetCurrentUserFBId("10");
		Player.Wait(10f);
		view.Show(1);
		Player.Wait(4f);
		string[] rows = Player.Show().Split('\n').Where(l => l.Contains("friendRankGrid/")).Select(l => l.Substring(l.LastIndexOf("(Clone)/") + 8).Trim()).ToArray();
		Assert.Equal(new[] { "img: Image", "nameText: Text \"Bob\"", "gameScore: Text \"1500\"", "bRank: Text \"1\"",
			"img#2: Image", "nameText#2: Text \"Ann\"", "gameScore#2: Text \"900\"", "bRank#2: Text \"2\"" }, rows);
		// The player's row has the score of the level shown now.
		Assert.Contains("FriendsView(Clone)/player/gameScore: Text \"700\"", Player.Show());

		// On the map, a world's unlock asks the friends, all picked.
		Player.Command("load GameMenuMain");
		Player.Wait(1f);
		Player.Click("GameMenuMain.ShowUnlockWorldView", "0");
		Player.Wait(1f);
		Assert.Contains("grid/currentFriendPrefab(Clone)/nameText#2: Text \"Bob\"", Player.Show());
		Player.Click("UIFriendHelpView.SendRequest");
		Player.Wait(1f);
		Assert.Equal(new[] { "11", "12" }, UserSocialManager.Instance.SocialSave.RequestUnlockFacebookIds);

		// The event's sunflower ranking has the players with sunflowers; the player's record is not uploaded, so no place.
		NetworkHost.Instance.StartCoroutine(NetworkHost.Instance.crTryToGetSunFlowerScore());
		Player.Wait(1f);
		Assert.Equal("Ann", Assert.Single(NetworkHost.Instance.rankUsers).facebookName);
		Assert.Equal(-1, NetworkHost.Instance.MyRank);
	}

	[Fact]
	public void TheTestersAccountConnectsWithItsRewardOnceAnswersMailThatStaysHandledAndAsksAFriend()
	{
		File.WriteAllText(Path.Combine(SaveFolder, "facebook.json"), Account);
		StartWith((UserStatus.StatusType.MainLevel, 5));
		int coins = Coins;
		Player.Click("UIFBConnectView.SignIn");
		Player.Wait(1f);
		Assert.Contains("CommonPopUpView/gridRect/rewardCell(Clone)/number: Text \"x200\"", Player.Show());
		Assert.Equal(coins + 200, Coins);
		Player.Click("CommonPopUpView/closeButton");
		Player.Wait(10f);

		// A life is refused at full lives, comes once one is spent; Bob's ask is answered with a life.
		Player.Command("load GameMailMain");
		Player.Wait(1f);
		Assert.Equal(new[] { "Ann sent you a life", "Bob asks you for a life", "Ann asks you to unlock a world" }, Mail());
		Player.Click("UIMailItem.OnConfirmBtn");
		Player.Wait(1f);
		Assert.Contains("CommonPopUpView/messageText: Text \"Your lives are full, the life waits in your mail\"", Player.Show());
		Assert.Equal(3, Mail().Length);
		Assert.Equal(5, Lives);
		SpendALife();
		Player.Click("UIMailItem.OnConfirmBtn");
		Player.Wait(1f);
		Assert.Equal(5, Lives);
		Assert.Contains("request {\"to\":[\"12\"],\"action_type\":\"send\"", Logged(() => Player.Click("UIMailItem.OnConfirmBtn")));
		Player.Wait(1f);
		Assert.False(UserSocialManager.Instance.SocialSave.CouldReturnStamina("12"));
		UserSocialManager.Instance.UpdatePerDay();
		Assert.True(UserSocialManager.Instance.SocialSave.CouldReturnStamina("12"));

		// At the next start the handled mail is gone; the lives view's ask logs in again, with no second reward.
		Restart();
		Player.LoadScene("GameInitLoading");
		Player.Wait(8f);
		SpendALife();
		Player.Click("GameInitLoading.ShowRestoreLifeView", "False");
		Player.Wait(1f);
		Player.Click("UIRestoreLifeView.RequestLife");
		Player.Wait(1f);
		string shown = Player.Show();
		Assert.Contains("FriendHelpView/grid/currentFriendPrefab(Clone)/nameText: Text \"Ann\"", shown);
		Assert.Contains("FriendHelpView/grid/currentFriendPrefab(Clone)/nameText#2: Text \"Bob\"", shown);
		Player.Click("UICurrentFriend.ToggleCheck");
		Assert.Contains("request {\"to\":[\"12\"],\"action_type\":\"askfor\"", Logged(() => Player.Click("UIFriendHelpView.SendRequest")));
		Assert.Equal("12", Assert.Single(new UserSocial(0).RequestStaminaFacebookIds));
		Assert.Equal(coins + 200, Coins);
		Player.Command("load GameMailMain");
		Player.Wait(1f);
		Assert.Equal(new[] { "Ann asks you to unlock a world" }, Mail());
		Player.Click("UIMailItem.OnConfirmBtn");
		Player.Wait(1f);
		Assert.Empty(Mail());
		Assert.Equal("no active UIMailItem", Player.Click("UIMailItem.OnConfirmBtn"));
	}
}
