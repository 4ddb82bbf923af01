/*
 * Wins level 1 at a point where the rating prompt comes up, then follows its two ways out. The
 * first test fills in the feedback form wrongly twice, reads each refusal in the common popup,
 * then sends it, and checks the server log, the saved feedback flag and the saved email. The
 * second test rates the game, checks the logged store link, and after a restart checks that the
 * rating reward has been paid out in coins.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The rating prompt after a level opens the store page and leaves its reward; its feedback form refuses mistakes and sends.</summary>
public class FeedbackRatingTests : GameTest
{
	/// <summary>
	/// Popups during a level are listed under GameMain instead of the loading scene.
	/// </summary>
	const string Root = "GameMain/";

	/// <summary>Level 1 is won while eight levels count as cleared, a rating level: Next opens the rating prompt.</summary>
	internal static void WinARatingLevel()
	{
		Play(1);
		UserStatusManager.Instance.SetClearedLevel(8);
		// A score of 100 and 10 blue targets win the level, and the two-second wait brings up the
		// end view.
		GameMain.Instance.Level.AddScore(100);
		GameMain.Instance.Level.AddTargetCount(GameMain.TargetType.Blue, 10);
		Player.Wait(2f);
		Player.Click("UIPuzzleGameEnd.OnPressNext");
		Player.Wait(1f);
		// Next stays in the level scene, because the rating prompt opens instead of the menu.
		Assert.Equal("GameMain", Engine.ActiveScene);
	}

	[Fact]
	public void FeedbackFromTheRatingPromptIsSentOnceItsMistakesAreMended()
	{
		WinARatingLevel();
		Player.Click("UIRating.GotoFeedback");
		Player.Wait(1f);
		Player.Type("FeedbackView(Clone)/input", "Too short");
		Player.Type("FeedbackView(Clone)/email", "me.example.com");
		Player.Click("UIFeedback.SendMessage");
		// The message is checked first, so the bad email is only reported after it.
		Assert.Contains(Root + "CommonPopUpView/messageText: Text \"Please write at least 20 characters!\"", Player.Show());
		Player.Click("CommonPopUpView/closeButton");
		Player.Wait(1f);
		// This message is 34 characters, above the 20 required.
		Player.Type("FeedbackView(Clone)/input", "The third level is too hard for me");
		Player.Click("UIFeedback.SendMessage");
		Assert.Contains(Root + "CommonPopUpView/messageText: Text \"You may write the wrong Email, please check again!\"", Player.Show());
		Player.Click("CommonPopUpView/closeButton");
		Player.Wait(1f);
		Player.Type("FeedbackView(Clone)/email", "me@example.com");
		string log = Logged(() => { Player.Click("UIFeedback.SendMessage"); Player.Wait(2f); });

		// Sent, the form and the prompt close and the level is left.
		Assert.Equal("GameInitLoading", Engine.ActiveScene);
		Assert.Contains("Game server stand-in: feedback {\"message\":\"The third level is too hard for me Email: me@example.com", log);
		Assert.Equal(1, UserStatusManager.Instance.GetFeedback());
		Assert.Contains("me@example.com", File.ReadAllText(Path.Combine(SaveFolder, UserStatus.SaveName)));
	}

	[Fact]
	public void RatingOpensTheStorePageAndItsRewardComesWithTheNextStart()
	{
		List<string> log = new List<string>();
		// The handler is added before the level is played so that lines logged through Unity are
		// collected here; Logged only catches console output.
		Application.logMessageReceived += (line, stack, type) => log.Add(line);
		WinARatingLevel();
		Player.Click("UIRating.GotoRate");
		Assert.Contains("BI event:rate button=button_rate", log);
		Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=com.candy.cube.blast", log);
		// The coin count is read before the restart, so the reward can be checked as a difference.
		int coins = UserItemManager.Instance.GetCount(1);

		Restart();
		Player.LoadScene("GameInitLoading");
		// Eight seconds lets the start-up run, which pays out the reward.
		Player.Wait(8f);
		Assert.Equal(0, UserStatusManager.Instance.GetRatingReward());
		// The rating reward of 100 coins is added, and its saved flag is back to 0.
		Assert.Equal(coins + 100, UserItemManager.Instance.GetCount(1));
	}
}
