using System.Collections.Generic;
using System.Linq;
using PelviRio;
using UnityEngine;
using Xunit;

/// <summary>J18 Facebook (the sign-in stand-in refuses) and J19 friends, help and mail over the server stand-in.</summary>
public class SocialTests : GameTest
{
	const string Refused = "CommonPopUpView/messageText: Text \"Could not connect to Facebook, try again later\"";
	const string Ann = """{"id":"11","name":"Ann","picture":"","progress":4,"stars":[3,3],"scores":[0,900],"sunflower":30}""";
	const string Bob = """{"id":"12","name":"Bob","picture":"","progress":6,"stars":[2],"scores":[0,1500],"sunflower":0}""";

	/// <summary>A view's prefab, as the game loads its popups: hidden until shown.</summary>
	static T Load<T>(string prefab) where T : Component
	{
		return GameAssetManager.LoadUIGameObject("Menu/" + prefab, false).GetComponent<T>();
	}

	static int Coins { get { return UserItemManager.Instance.GetCount(1); } }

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
	public void TriggerRefusesLikeIsKeptForTheNextStartAndTheRewardButtonPaysOnce()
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
		coins = Coins;

		// What a completed login raises once (reward state 0 to 1): the button pays and marks it paid.
		GameObject button = new GameObject("FacebookButton");
		button.AddComponent<UIFacebookTriggerButton>();
		CitrusEventManager.instance.Raise(new FacebookRewardAnimationEvent());
		Assert.Equal(coins + 200, Coins);
		Assert.Equal(2, UserStatusManager.Instance.GetFacebookReward());
	}

	[Fact]
	public void FriendsViewOpensEmptyThenListsTheServersFriendsWhoCanBeAskedToUnlockAWorld()
	{
		StartWith();
		UIFriendsView view = Load<UIFriendsView>("FriendsView");
		view.Show(2);
		Player.Wait(4f);
		Assert.DoesNotContain("friendPrefab", Player.Show());
		view.Close();

		GameServer.AddFriend(Ann);
		GameServer.AddFriend(Bob);
		Player.Wait(10f);
		view.Show(1);
		Player.Wait(4f);
		string[] rows = Player.Show().Split('\n').Where(l => l.Contains("friendRankGrid/")).Select(l => l.Substring(l.LastIndexOf("(Clone)/") + 8).Trim()).ToArray();
		Assert.Equal(new[] { "img: Image", "nameText: Text \"Bob\"", "gameScore: Text \"1500\"", "bRank: Text \"1\"",
			"img: Image", "nameText: Text \"Ann\"", "gameScore: Text \"900\"", "bRank: Text \"2\"" }, rows);

		// On the map, a world's unlock asks the friends, all picked.
		Player.Command("load GameMenuMain");
		Player.Wait(1f);
		Player.Click("GameMenuMain.ShowUnlockWorldView", "0");
		Player.Wait(1f);
		Assert.Contains("grid/currentFriendPrefab(Clone)/nameText: Text \"Bob\"", Player.Show());
		Player.Click("UIFriendHelpView.SendRequest");
		Player.Wait(1f);
		Assert.Equal(new[] { "11", "12" }, UserSocialManager.Instance.SocialSave.RequestUnlockFacebookIds);

		// The event's sunflower ranking has the players with sunflowers; the player has no account, so no place.
		NetworkHost.Instance.StartCoroutine(NetworkHost.Instance.crTryToGetSunFlowerScore());
		Player.Wait(1f);
		Assert.Equal("Ann", Assert.Single(NetworkHost.Instance.rankUsers).facebookName);
		Assert.Equal(-1, NetworkHost.Instance.MyRank);
	}

	[Fact]
	public void AcceptedMailGivesItsLifeAndAnAskIsAnsweredOnceADay()
	{
		GameServer.AddMail("""{"id":"m1","from":{"id":"11","name":"Ann"},"object":{"id":"176965022769387"},"action_type":"send"}""");
		GameServer.AddMail("""{"id":"m2","from":{"id":"12","name":"Bob"},"object":{"id":"176965022769387"},"action_type":"askfor"}""");
		StartWith();
		// A life is spent (the refill timer starts from now, as when a level costs one).
		UserStatusManager.Instance.ResetTicks(UserStatus.StatusType.StaminaTicksUTC);
		UserItemManager.Instance.TryRemoveItem(4, 1);
		int lives = UserItemManager.Instance.GetCount(4);
		UIFriendMailView mail = Load<UIFriendMailView>("FriendMailView");
		mail.gameObject.SetActive(true);
		Player.Wait(1f);
		string shown = Player.Show();
		Assert.Contains("grid/mailItem(Clone)/nameText: Text \"Ann sent you a life\"", shown);
		Assert.Contains("grid/mailItem(Clone)/nameText: Text \"Bob asks you for a life\"", shown);

		mail.grid.GetChild(0).GetComponent<UIMailItem>().OnConfirmBtn();
		Assert.Equal(1, NetworkHost.Instance.pendingReceiveStaminaCount);
		Player.Wait(1f);
		Assert.Equal(lives + 1, UserItemManager.Instance.GetCount(4));
		Assert.Equal(0, NetworkHost.Instance.pendingReceiveStaminaCount);
		Assert.Equal(1, UserSocialManager.Instance.SocialSave.ReceiveStaminaCount);
		Assert.DoesNotContain("Ann", Player.Show());

		mail.grid.GetChild(0).GetComponent<UIMailItem>().OnConfirmBtn();
		Player.Wait(1f);
		Assert.Equal("12", Assert.Single(UserSocialManager.Instance.SocialSave.SentStaminaIds));
		Assert.False(mail.nonEmptyGroup.activeSelf);
		Assert.True(mail.emptyGroup.activeSelf);
		// Handled mail is gone from the server too: the next fetch brings nothing back.
		Player.Wait(10f);
		Assert.True(mail.emptyGroup.activeSelf);
		Assert.False(UserSocialManager.Instance.SocialSave.CouldReturnStamina("12"));
		UserSocialManager.Instance.UpdatePerDay();
		Assert.True(UserSocialManager.Instance.SocialSave.CouldReturnStamina("12"));
		Assert.Equal(0, UserSocialManager.Instance.SocialSave.ReceiveStaminaCount);
	}
}
