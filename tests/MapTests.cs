/*
 * Tests the world map and the claw machine, each starting from the game's start and then loading
 * the map scene through the console. OpenMap, OpenFirstWorld, Planet and Count are shared steps
 * that the tests chain in order. A world opens only after the map is up, and gifts and draws are
 * read back from the item counts. Restart keeps the same save folder, so what was collected before
 * it still counts after it. Random.seed is set just before each draw whose prize is checked, so
 * that draw's outcome repeats from run to run.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The world map and its gifts, and the claw machine.</summary>
public class MapTests : GameTest
{
	/// <summary>The game starts, then the console loads the map.</summary>
	static void OpenMap()
	{
		StartWith();
		Player.Command("load GameMenuMain");
		Player.Wait(0.5f);
	}

	/// <summary>
	/// Takes the first UIPlanet whose image sprite has this name; planets with no sprite are passed
	/// over by the null check. First throws if no planet matches.
	/// </summary>
	static UIPlanet Planet(string sprite)
	{
		return Object.FindObjectsOfType<UIPlanet>().First(p => p.planetImage.sprite?.name == sprite);
	}

	/// <summary>A tap on the first planet, centred for a new player, opens its world.</summary>
	static void OpenFirstWorld()
	{
		// Player.Click's answer begins with "clicked" only when the tap landed, so this fails fast
		// when no planet took the tap.
		Assert.StartsWith("clicked", Player.Click("planetImage"));
		Player.Wait(1f);
	}

	static int Count(int item) { return UserItemManager.Instance.GetCount(item); }

	[Fact]
	public void TheMapOpensAWorldAndItsGiftIsCollectedOnlyOnceEvenAfterARestart()
	{
		OpenMap();
		string shown = Player.Show();
		Assert.Contains("planetImage#2: Image planet_2", shown);
		Assert.Contains("GameMenuMain/mapHud/topMenu/diamond: Text \"25\"", shown);
		Assert.NotNull(Planet("planet_2").planetImage.material);
		Assert.Null(Planet("planet_1").planetImage.material);

		OpenFirstWorld();
		shown = Player.Show();
		Assert.Contains("WorldView(Clone)/Gift1: Button", shown);
		Assert.DoesNotContain("Gift3", shown);
		Assert.StartsWith("clicked", Player.Click("Gift1"));
		Player.Wait(0.5f);
		Assert.Contains("GiftPackageView(Clone)/gift0/count: Text \"x100\"", Player.Show());
		Player.Click("UIGiftPackageView.Close");
		Player.Wait(2f);
		// 25 at the start plus the gift's 100 makes 125.
		Assert.Equal(125, Count(1));
		shown = Player.Show();
		Assert.Contains("topMenu/diamond: Text \"125\"", shown);
		Assert.DoesNotContain("GiftPackageView", shown);

		// The save folder stays, so the gift taken above is still on record after the restart.
		Restart();
		OpenMap();
		OpenFirstWorld();
		Player.Click("Gift1");
		Player.Wait(0.5f);
		shown = Player.Show();
		Assert.Contains("CommonPopUpView/messageText: Text \"You have already collected this gift\"", shown);
		Assert.DoesNotContain("GiftPackageView", shown);
		// Both counts are unchanged from before the restart, so the refused gift gave nothing.
		Assert.Equal((125, 5), (Count(1), Count(4)));

		// Level 2 cleared: the map centres the second planet, whose tap asks friends to unlock its world.
		UserStatusManager.Instance.SetClearedLevel(2);
		Player.Command("load GameMenuMain");
		Player.Wait(0.5f);
		Assert.StartsWith("clicked", Player.Click("planetImage#2"));
		Player.Wait(1f);
		Assert.Contains("FriendHelpView/title: Text \"Ask your friends to unlock the next world\"", Player.Show());
	}

	[Fact]
	public void TheClawMachinesTutorialDrawIsFreeThenAnAdOrItsPricePaysForADraw()
	{
		OpenMap();
		Player.Click("GameMenuMain.ShowLottoryView", "true");
		Player.Wait(1.5f);
		Assert.Contains("LottoryView(Clone)/PriceLabel: Text \"100\"", Player.Show());
		Player.Click("UILottory.StartLottoryPaid", "true");
		// The tutorial draw takes none of the 100 price: 25 at the start plus 50 from the draw
		// makes 75.
		Assert.Equal(25 + 50, Count(1));
		Assert.Equal(1, new UserStatus(0).Tutors[0]);

		Player.Click("UILottory.ShowOverview");
		Player.Wait(1f);
		string shown = Player.Show();
		Assert.Equal(4, shown.Split('\n').Count(l => l.Contains("LottoryPreviewView(Clone)/gridRect/cell(Clone)/countText")));
		Assert.Contains("cell(Clone)/itemImage#4: Image pet_1", shown);
		Player.Click("UILottoryPreview.Close");

		// The free draw plays an ad, then draws; a second tap while the ad plays finds no video.
		Player.Wait(0.5f);
		Assert.Contains("LottoryView(Clone)/WaitingTime: Text \"Free\"", Player.Show());
		Random.seed = 0;
		Player.Click("UILottory.StartLottoryFree");
		Player.Click("UILottory.StartLottoryFree");
		Player.Wait(1f);
		shown = Player.Show();
		Assert.Contains("CommonPopUpView/messageText: Text \"No video is ready, try again later\"", shown);
		Assert.Contains("LottoryView(Clone)/WaitingTime: Text \"29:", shown);
		Assert.Equal((1, 1), (UserStatusManager.Instance.GetFreeClawCount(), Count(701)));

		UserItemManager.Instance.AddItem(1, 100);
		Random.seed = 4;
		Player.Click("UILottory.StartLottoryPaid", "true");
		// 75 after the tutorial draw, plus 100 added, minus the price of 100, leaves 75.
		Assert.Equal((75, 1), (Count(1), Count(703)));
	}

	[Fact]
	public void ADrawWithoutEnoughCoinsOpensTheShop()
	{
		OpenMap();
		UserStatusManager.Instance.GetTutorials()[0] = 1;
		Player.Click("GameMenuMain.ShowLottoryView", "true");
		Player.Wait(1.5f);
		Player.Click("UILottory.StartLottoryPaid", "false");
		Assert.Null(GameObject.Find("DiamondView"));
		Player.Click("UILottory.StartLottoryPaid", "true");
		// 25 coins is below the price of 100, so nothing is taken and the shop opens instead.
		Assert.Equal(25, Count(1));
		Assert.NotNull(GameObject.Find("DiamondView"));
		Assert.Equal(UserStatusManager.DiamondStatus.lottory_buy, UserStatusManager.currentDiamondStatus);

		// Coins got while the shop is open: its close makes the draw that waited for them.
		UserItemManager.Instance.AddItem(1, 100);
		Random.seed = 4;
		Player.Click("UIDiamondView.Close");
		Player.Wait(1f);
		// 125 coins when the shop closes, minus the waiting draw's 100, leaves 25.
		Assert.Equal(25, Count(1));
	}
}
