using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>J26: the rating prompt opens the store page and leaves its reward; its feedback form refuses mistakes and sends.</summary>
public class FeedbackRatingTests : GameTest
{
	const string Root = "GameInitLoading/root/";

	[Fact]
	public void RatingGivesItsRewardAndFeedbackIsSentOnceItsMistakesAreMended()
	{
		List<string> log = new List<string>();
		Application.logMessageReceived += (line, stack, type) => log.Add(line);
		Player.LoadScene("GameInitLoading");
		Player.Wait(8f);
		UIRating rating = GameAssetManager.LoadGameObject("UI/Menu/RatingView").GetComponent<UIRating>();
		rating.transform.SetParent(GameInitLoading.Instance.transform.Find("root"), false);
		rating.Show();
		Player.Wait(1f);

		Player.Click("UIRating.GotoFeedback");
		Player.Wait(1f);
		Player.Type("FeedbackView(Clone)/input", "Too short");
		Player.Type("FeedbackView(Clone)/email", "me.example.com");
		Player.Click("UIFeedback.SendMessage");
		Assert.Contains(Root + "CommonPopUpView/messageText: Text \"Please write at least 20 characters!\"", Player.Show());
		Player.Click("CommonPopUpView/closeButton");
		Player.Wait(1f);
		Player.Type("FeedbackView(Clone)/input", "The third level is too hard for me");
		Player.Click("UIFeedback.SendMessage");
		Assert.Contains(Root + "CommonPopUpView/messageText: Text \"You may write the wrong Email, please check again!\"", Player.Show());
		Player.Click("CommonPopUpView/closeButton");
		Player.Wait(1f);
		Player.Type("FeedbackView(Clone)/email", "me@example.com");
		Player.Click("UIFeedback.SendMessage");
		Player.Wait(1f);
		Assert.DoesNotContain("FeedbackView", Player.Show());
		Assert.False(rating.gameObject.activeSelf);
		Assert.Contains("The third level is too hard for me Email: me@example.com", Assert.Single(GameServer.Sent));
		Assert.Equal(1, UserStatusManager.Instance.GetFeedback());
		Assert.Contains("me@example.com", File.ReadAllText(Path.Combine(SaveFolder, UserStatus.SaveName)));

		rating.Show();
		Player.Wait(1f);
		Player.Click("UIRating.GotoRate");
		Assert.Contains("BI event:rate button=button_rate", log);
		Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=com.candy.cube.blast", log);

		// The reward comes with the next start.
		Restart();
		Player.LoadScene("GameInitLoading");
		Player.Wait(8f);
		Assert.Equal(0, UserStatusManager.Instance.GetRatingReward());
		Assert.Contains("GameInitLoading/Content/TopMenu/diamond: Text \"125\"", Player.Show());
	}
}
