/*
 * Checks the loading scene's shared popups: each is opened by raising its event on
 * CitrusEventManager and closed by clicking its button through the console. Open and Close wait
 * one second after each step so the popup has come up or gone before the screen is read. Close
 * also asserts that the click reached a button. The tests cover the message and reward popup,
 * which is reused as one object, plus the confirmation, input, tips, unlimited and setting views,
 * the like-button events around them, and the two popup panels.
 */
using System.Collections.Generic;
using PelviRio;
using UnityEngine;
using Xunit;

/// <summary>The common popups of the loading scene open on their events and close with their buttons.</summary>
public class CommonPopupsTests : GameTest
{
	/// <summary>
	/// Every popup of the scene is listed under this path.
	/// </summary>
	const string Root = "GameInitLoading/root/";

	static void Open(CitrusGameEvent e)
	{
		CitrusEventManager.instance.Raise(e);
		Player.Wait(1f);
	}

	static void Close(string button)
	{
		// The console answers "clicked" only when a button took the click; an inactive one answers
		// "no active button", as seen at the end of this file.
		Assert.StartsWith("clicked", Player.Click(button));
		Player.Wait(1f);
	}

	[Fact]
	public void MessageRewardAndSettingsOpenAndClose()
	{
		Player.LoadScene("GameInitLoading");
		Player.Wait(1f);

		Open(new ShowMessageEvent("Purchase_Coins_Success", "500"));
		Assert.Contains(Root + "CommonPopUpView/messageText: Text \"Purchase successful! Coins received: 500\"", Player.Show());
		Assert.True(GameInitLoading.Instance.HaveMessage());
		Close("CommonPopUpView/closeButton");
		Assert.DoesNotContain("CommonPopUpView", Player.Show());
		Assert.False(GameInitLoading.Instance.HaveMessage());

		// The pooled popup comes back for the reward, with a cell per item and no message.
		Open(new ShowRewardEvent(new List<int> { 1, 1001 }, new List<int> { 100, 3 }));
		string shown = Player.Show();
		Assert.Contains(Root + "CommonPopUpView/gridRect/rewardCell(Clone)/number: Text \"x100\"", shown);
		// The "#2" suffix marks the second object listed at the same path, here the second reward
		// cell's number.
		Assert.Contains(Root + "CommonPopUpView/gridRect/rewardCell(Clone)/number#2: Text \"3h\"", shown);
		Assert.DoesNotContain("Purchase successful", shown);
		// A single object with this name shows that the reward reused the message's popup rather
		// than creating a second one.
		Assert.Single(Engine.AllObjects(), g => g.name == "CommonPopUpView");
		Close("CommonPopUpView/closeButton");
		Assert.DoesNotContain("CommonPopUpView", Player.Show());

		// Clicking a method name calls it directly and answers "called" with the name.
		Assert.Equal("called GameInitLoading.ShowSettingView", Player.Click("GameInitLoading.ShowSettingView"));
		Player.Wait(1f);
		Close("SettingView(Clone)/closeButton");
		Assert.DoesNotContain("SettingView", Player.Show());
	}

	[Fact]
	public void ConfirmationAndInputAnswerOnlyWhenMeant()
	{
		Player.LoadScene("GameInitLoading");
		Player.Wait(1f);
		int yes = 0;
		Open(new ShowConfirmationEvent("Quit the event?", () => yes++, 0));
		Assert.Contains(Root + "ConfirmationView/infoText: Text \"Quit the event?\"", Player.Show());
		// The no button closes the view without running the callback.
		Close("ConfirmationView/noButton");
		Assert.Equal(0, yes);
		Open(new ShowConfirmationEvent("Quit the event?", () => yes++, 0));
		Close("ConfirmationView/yesButton");
		Assert.Equal(1, yes);
		Assert.DoesNotContain("ConfirmationView", Player.Show());

		// An empty entry is not handed on: the placeholder's request comes as a message, the view stays.
		List<string> names = new List<string>();
		Open(new ShowInputViewEvent(names.Add, "Your team's name", 12));
		Close("InputView(Clone)/okButton");
		Assert.Empty(names);
		Assert.Contains(Root + "CommonPopUpView/messageText: Text \"Your team's name\"", Player.Show());
		Close("CommonPopUpView/closeButton");
		// Typing into the field answers "typed" once the text is set.
		Assert.StartsWith("typed", Player.Type("InputView(Clone)/input", "Cats"));
		Close("InputView(Clone)/okButton");
		Assert.Equal(new[] { "Cats" }, names);
		Assert.DoesNotContain("InputView", Player.Show());
	}

	[Fact]
	public void TheLikeButtonComesBackWhenTheLastPopupCloses()
	{
		Player.LoadScene("GameInitLoading");
		Player.Wait(1f);
		// Starting from null, the asserts below also fail if neither like-button event fires.
		bool? likeShown = null;
		CitrusEventManager.instance.AddListener<ShowFaceBookLikeButtonEvent>(e => likeShown = true);
		CitrusEventManager.instance.AddListener<HideFaceBookLikeButtonEvent>(e => likeShown = false);
		bool tipDone = false;

		Open(new ShowTipsViewEvent("Match three to blast", () => tipDone = true));
		// Opening a popup hides the like button.
		Assert.False(likeShown);
		Open(new ShowUnlimitedViewEvent(2));
		Assert.Contains(Root + "UnlimitedView(Clone)/hoursText: Text \"2h\"", Player.Show());
		Close("TipsView(Clone)/closeButton");
		Assert.True(tipDone);
		// Closing one of two popups keeps the button hidden.
		Assert.False(likeShown);
		Assert.False(GameInitLoading.Instance.HaveNoPopups());
		Close("UnlimitedView(Clone)/closeButton");
		// The button is only shown again once the last popup closes.
		Assert.True(likeShown);
		Assert.True(GameInitLoading.Instance.HaveNoPopups());
	}

	[Fact]
	public void PopupPanelsShowTheirTextsAndTheExButton()
	{
		Player.LoadScene("GameInitLoading");
		Player.Wait(1f);
		UIPopupPanel.Show("Saved");
		Assert.Contains("PopupPanel(Clone)/popupText: Text \"Saved\"", Player.Show());
		UIPopupPanel.Hide();
		Assert.DoesNotContain("Saved", Player.Show());

		int confirmed = 0;
		UIPopupPanelEx.Show("Sync now?", "Cloud", null, "OK", () => confirmed++);
		string shown = Player.Show();
		Assert.Contains("PopupPanelEx(Clone)/topText: Text \"Cloud\"", shown);
		// A null bottom text leaves the bottom text object off the screen.
		Assert.DoesNotContain("bottomText", shown);
		Player.Click("PopupPanelEx(Clone)/confirmBtn");
		Assert.Equal(1, confirmed);

		// A label with no callback shows a button that cannot be pressed; the old callback is gone.
		UIPopupPanelEx.Show("Done", null, null, "OK");
		Assert.StartsWith("no active button", Player.Click("PopupPanelEx(Clone)/confirmBtn"));
		Assert.Equal(1, confirmed);

		// A later show with a callback can be pressed again.
		UIPopupPanelEx.Show("Sync again?", null, null, "OK", () => confirmed++);
		Player.Click("PopupPanelEx(Clone)/confirmBtn");
		Assert.Equal(2, confirmed);
	}
}
