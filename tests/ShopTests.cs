using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using PelviRio;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>The coin shop, pack sales and the weekly card, rewarded ads, tracking.</summary>
public class ShopTests : GameTest
{
	const string Shop = "GameInitLoading/root/DiamondView/";

	static int Coins { get { return UserItemManager.Instance.GetCount(UserItemManager.diamondId); } }

	[Fact]
	public void TheShopListsItsProductsAndAnUnpaidPurchaseEndsInTheFailure()
	{
		StartWith();
		Player.Click("GameInitLoading.PressShopDiamond");
		Player.Wait(1f);
		string shown = Player.Show();
		Assert.Contains(Shop + "grid/cellPrefab(Clone)/countText#2: Text \"660\"", shown);
		Assert.Contains(Shop + "grid/cellPrefab(Clone)/priceText#2: Text \"$5.99\"", shown);
		Assert.Contains(Shop + "packGrid/PackCell(Clone)/priceLabel#3: Text \"$12.99\"", shown);
		Assert.Contains(Shop + "packGrid/PackCell(Clone)/unlimited#3: Text \"2h\"", shown);

		int coins = Coins;
		Assert.StartsWith("clicked", Player.Click("cellPrefab(Clone)"));
		Player.Wait(1f);
		Assert.Contains("CommonPopUpView/messageText: Text \"Could not connect, check your network and try again\"", Player.Show());
		Assert.Equal(coins, Coins);
		Assert.Equal(1, UserStatusManager.Instance.GetFailPurchaseCount());
		Assert.False(Engine.AllObjects().Single(g => g.name == "BlockInputShield(Clone)").activeSelf);
		Assert.Equal(IAPData.IAPState.Failed, UserSocialManager.Instance.SocialSave.VerityIAPDic.Values.Single().State);
	}

	[Fact]
	public void APurchaseBeforeTheStoreIsReadyFailsAndAPaidOneIsRefusedByTheReceiptCheck()
	{
		// The store answers a frame after it is made: a purchase before that fails as the code says.
		StartWith();
		Player.Click("GameInitLoading.PressShopDiamond");
		Player.Wait(1f);
		NetworkHost.Instance.iapController = new UnityIAPController();
		Assert.StartsWith("clicked", Player.Click("cellPrefab(Clone)"));
		Assert.Equal(1, UserStatusManager.Instance.GetFailPurchaseCount());
		Assert.Empty(UserSocialManager.Instance.SocialSave.VerityIAPDic);
		Player.Click("CommonPopUpView/closeButton");
		Player.Wait(1f);

		// Paid by the test: the receipt server's stand-in verifies no receipt, so nothing is granted.
		int coins = Coins;
		StandardPurchasingModule.TestPurchasesPay = true;
		try
		{
			Player.Click("cellPrefab(Clone)");
			Player.Wait(1f);
		}
		finally
		{
			StandardPurchasingModule.TestPurchasesPay = false;
		}
		Assert.Equal(coins, Coins);
		Assert.Equal(2, UserStatusManager.Instance.GetFailPurchaseCount());
		Assert.Equal(IAPData.IAPState.Failed, UserSocialManager.Instance.SocialSave.VerityIAPDic.Values.Single().State);
	}

	[Fact]
	public void APaidPurchaseReportsItsRevenueAsANumberOnADeviceWithACommaDecimal()
	{
		StartWith();
		Player.Click("GameInitLoading.PressShopDiamond");
		Player.Wait(1f);
		CultureInfo culture = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		StandardPurchasingModule.TestPurchasesPay = true;
		string log;
		try
		{
			log = Logged(() => { Player.Click("cellPrefab(Clone)"); Player.Wait(1f); });
		}
		finally
		{
			StandardPurchasingModule.TestPurchasesPay = false;
			CultureInfo.CurrentCulture = culture;
		}
		Assert.Contains("af_content_type=category_a, af_revenue=1.99, af_currency=USD", log);
	}

	[Fact]
	public void AnUnfinishedPurchaseInTheSaveIsRefusedAtTheStart()
	{
		new UserSocial(0).SetIAPData(new IAPData("r660", UnityIAPController.Prefix + UnityIAPController.DiamondIds[1], IAPData.IAPState.FinishPurchase, -1,
			new Dictionary<string, string> { { "signature", "s" }, { "originalJson", "{}" } }));
		StartWith();
		Assert.Equal(25, Coins);
		Assert.Equal(IAPData.IAPState.Failed, new UserSocial(0).VerityIAPDic["r660"].State);
	}

	[Fact]
	public void ThePackSaleAndTheWeeklyCardShowTheirOffersAndEndUnpaid()
	{
		// Level 12 on, with no lives and too few coins for one, the menu's refill offers the pack
		// sale (the Facebook offer of the start-up was seen before).
		StartWith((UserStatus.StatusType.MainLevel, 12), (UserStatus.StatusType.StaminaTicksUTC, DateTime.UtcNow.Ticks),
			(UserStatus.StatusType.FacebookConnectTime, 1));
		Player.Click("Claim");
		Player.Wait(1f);
		Player.Click("UIFreeCoinView.Close");
		Player.Wait(1f);
		UserItemManager.Instance.TryRemoveItem(4, 5);
		UserItemManager.Instance.TryRemoveItem(1, 35);
		Player.Click("GameInitLoading.ShowRestoreLifeView", "True");
		Player.Wait(1f);
		Player.Click("UIRestoreLifeView.PurchaseLife");
		Player.Wait(1f);
		string shown = Player.Show();
		foreach (string text in new[] { "originalPrice: Text \"$4.99\"", "discountPrice: Text \"60%\"", "coinCount: Text \"300\"",
			"hammerCount: Text \"2\"", "unlimitCount: Text \"1\"", "price: Text \"$1.99\"" })
			Assert.Contains("PackSaleView(Clone)/" + text, shown);
		Player.Click("UIPackSaleView.OnPurchase");
		Player.Wait(1f);
		Assert.Contains("CommonPopUpView/messageText: Text \"Could not connect, check your network and try again\"", Player.Show());
		Player.Click("CommonPopUpView/closeButton");

		// The weekly card from the shop's question mark.
		Player.Click("GameInitLoading.PressShopDiamond");
		Player.Wait(1f);
		Player.Click("UIDiamondView.OnPressQuestionMark");
		Player.Wait(1f);
		Assert.Contains("WeeklyCardSaleView(Clone)/price: Text \"$2.99\"", Player.Show());
		Player.Click("UIWeeklyCardSaleView.OnPurchase");
		Player.Wait(1f);
		Assert.Equal(2, UserStatusManager.Instance.GetFailPurchaseCount());
		Assert.Equal(10, Coins);
	}

	[Fact]
	public void TheMenuRunsThePackSalesInTurnFromTheirLevel()
	{
		StartWith((UserStatus.StatusType.MainLevel, 11), (UserStatus.StatusType.FacebookConnectTime, 1), (UserStatus.StatusType.LastDailyBonusDays, 1),
			(UserStatus.StatusType.StaminaTicksUTC, DateTime.UtcNow.Ticks));
		// Progress made elsewhere (the server's) reaches the sales' level: the Play label follows.
		UserStatusManager.Instance.SetClearedLevel(12);
		Assert.Contains("JumpToNextScene2: Button, Text \"Level 13\"", Player.Show());
		Assert.DoesNotContain("PackSaleButton", Player.Show());

		// A life short and short of coins, the heart's refill offers the first sale, which begins: the menu's button shows it.
		UserItemManager.Instance.TryRemoveItem(4, 1);
		Player.Click("GameInitLoading.ShowRestoreLifeView", "false");
		Player.Wait(1f);
		Player.Click("UIRestoreLifeView.PurchaseLife");
		Player.Wait(1f);
		Assert.Equal(1, UserStatusManager.Instance.GetLastPackSaleId());
		Assert.Contains("PackSaleButton/root/timer: Text", Player.Show());
		Player.Click("UIPackSaleView.Close");
		Player.Click("UIRestoreLifeView.ManualClose");
		// Over, the second one follows; bought, none is left.
		UserStatusManager.Instance.SetLastPackSaleTick(DateTime.Now.AddHours(-24).Ticks);
		Player.Wait(1.5f);
		Player.Click("UIPackSale.OnClick");
		Player.Wait(1f);
		Assert.Contains("PackSaleView(Clone)/coinCount: Text \"900\"", Player.Show());
		Player.Click("UIPackSaleView.Close");
		UserStatusManager.Instance.SetLastPackSaleTick(-UserStatusManager.Instance.GetLastPackSaleTick());
		Player.Wait(1.5f);
		Assert.DoesNotContain("PackSaleButton", Player.Show());
		Assert.Equal(2, UserStatusManager.Instance.GetLastPackSaleId());
	}

	[Fact]
	public void PaidCoinsMayBringUnlimitedLivesAndABoughtHotPackEndsItsOffer()
	{
		StartWith();
		UserStatusManager status = UserStatusManager.Instance;
		Assert.True(status.IsInHotPackTime());
		Assert.Equal(0, status.FindNextValidPack());
		int coins = Coins;
		// What a verified receipt grants.
		UserSocialManager.Instance.GrantGift(new Dictionary<string, string>(), UnityIAPController.Prefix + UnityIAPController.DiamondIds[3], true);
		Player.Wait(1f);
		UserSocialManager.Instance.GrantGift(new Dictionary<string, string>(), UnityIAPController.HotPackItems[3], true);
		Player.Wait(1f);
		// Two hours with the coins (marked Unlimited), two more with the pack.
		Assert.Equal(coins + 2500 + 1600, Coins);
		Assert.InRange((new DateTime(status.GetUnlimitedStaminaTicks()) - DateTime.Now).TotalMinutes, 239, 240);
		// Bought, the offer ends; the last pack stays the one to offer. An offer ends with its hour.
		Assert.False(status.IsInHotPackTime());
		Assert.Equal(3, status.FindNextValidPack());
		status.SetHotPackTick(DateTime.Now.AddMinutes(-1).Ticks);
		Assert.False(status.IsInHotPackTime());
	}

	[Fact]
	public void AnAdForFreeCoinsAddsTwentyCoins()
	{
		// The menu offers the ad after the day's login bonus (level 10 on): 20 coins over its 20.
		StartWith((UserStatus.StatusType.MainLevel, 10));
		Player.Click("Claim");
		Player.Wait(1f);
		Assert.Equal(45, Coins);
		string shown = Player.Show();
		Assert.Contains("FreeCoinView(Clone)/message: Text \"Watch a video and get 20 coins!\"", shown);
		Assert.Contains("FreeCoinView(Clone)/WatchAd/label: Text \"Watch\"", shown);
		Assert.StartsWith("clicked", Player.Click("FreeCoinView(Clone)/WatchAd"));
		Player.Wait(1f);
		Assert.Equal(65, Coins);
		Assert.Equal(65, new UserItem(0).GetUserItemNumber(UserItemManager.diamondId));
		Assert.DoesNotContain("FreeCoinView", Player.Show());

		// Back on the menu the same day: no second offer.
		Player.LoadScene("GameInitLoading");
		Player.Wait(8f);
		Assert.Equal("no active UIFreeCoinView", Player.Click("UIFreeCoinView.WatchAd"));
		Assert.Equal(65, Coins);
	}

	[Fact]
	public void InterstitialsKeepTheirPaceAndTheOtherAdsReachTheirPlaces()
	{
		StartWith();
		string Quit() => Logged(() => { Player.Click("GameInitLoading.PressShopDiamond"); Player.Wait(1f); Player.Click("UIDiamondView.Close"); Player.Wait(1f); });
		// Without the remote config the shop offers no coins for an ad.
		Player.Click("GameInitLoading.PressShopDiamond");
		Player.Wait(1f);
		Assert.False(UnityEngine.Object.FindObjectOfType<UIDiamondView>().adGroup.activeSelf);
		Player.Click("UIDiamondView.Close");
		Player.Wait(1f);
		// None before level 10; then one, and no other within the two minutes after it closed.
		Assert.DoesNotContain("interstitial quitShop_inter shown", Quit());
		UserStatusManager.Instance.SetClearedLevel(10);
		Assert.Contains("interstitial quitShop_inter shown", Quit());
		Assert.DoesNotContain("interstitial quitShop_inter shown", Quit());

		// A rewarded video for +5 moves raises the game's event; the panel of the ad SDK's test scene shows one too.
		int plusFive = 0;
		CitrusEventManager.instance.AddListener<PlusFiveVideoEvent>(e => plusFive++);
		AdsUtility.Instance.TryToShowRewarded("plusFive_video", AdsUtility.AdLocation.PlusFive);
		Player.Wait(1f);
		Assert.Equal(1, plusFive);
		GameObject panel = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("UpltvTest"));
		panel.AddComponent<UpltvTest>()._isDebug = true;
		Player.Wait(0.1f);
		string log = Logged(() => { Player.Click("_btn"); Player.Click("_btnGetArgs"); Player.Wait(1f); });
		Assert.Contains("onUPRewardDidGivenCallbackadNamereward given", log);
		Assert.Contains("==> onBtnGetABConfig_Click:{}", log);
	}

	[Fact]
	public void AShortVisitToTheShopIsReportedToTheTrackers()
	{
		StartWith();
		string log = Logged(() =>
		{
			Player.Click("GameInitLoading.PressShopDiamond");
			Player.Wait(1f);
			Player.Click("UIDiamondView.Close");
			Player.Wait(1f);
		});
		foreach (string line in new[] { "UPTrace key:ClickInteractionItem {ItemID=4}", "AppsFlyer stand-in: event ClickInteractionItem {ItemID=4}",
			"UPTrace key:EnterShop {G=0, S=store, M=, F=0}", "AppsFlyer stand-in: event EnterShop {G=0, S=store, M=, F=0}", "BI event:link_iap",
			"BI event:shop_stay press_purchase=False finish_purchase=False seconds=", "UPTrace key:ExceptionEnterShop {G=0, S=store, M=, F=0, T=",
			"AppsFlyer stand-in: event ExceptionEnterShop {G=0, S=store, T=" })
			Assert.Contains(line, log);
	}
}
