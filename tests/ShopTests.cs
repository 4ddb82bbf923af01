using System;
using System.IO;
using System.Linq;
using PelviRio;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>J14 to J17: the coin shop, pack sales and the weekly card, rewarded ads, tracking.</summary>
public class ShopTests : GameTest
{
	const string Shop = "GameInitLoading/root/DiamondView/";

	/// <summary>The menu with the data loaded and the store made, as the start gives them (J4, and
	/// NetworkHost.Init for the store); the store answers a frame later.</summary>
	static void OpenMenu(bool makeStore = true)
	{
		GDEDataManagerEx.InitData("assets/abbundlesource/gde_data");
		Player.LoadScene("GameInitLoading");
		Player.Wait(0.5f);
		UserItemManager.Instance.ForceRefresh();
		UserStatusManager.Instance.RefreshStatus();
		if (makeStore)
			MakeStore();
		Player.Wait(0.5f);
	}

	static void MakeStore()
	{
		NetworkHost.Instance.iapController = new UnityIAPController();
	}

	static int Coins { get { return UserItemManager.Instance.GetCount(UserItemManager.diamondId); } }

	/// <summary>Only the gaps of other jobs' paths may have thrown.</summary>
	static void AssertNoErrorsButOthers()
	{
		Assert.All(Engine.Errors, e => Assert.Contains(e.TargetSite.DeclaringType.Name + "." + e.TargetSite.Name,
			new[] { "RewardUtility.GetReward", "GameAssetManager.GetBundleLoadingState", "NetworkHost.UploadAllUserData" }));
	}

	[Fact]
	public void TheShopListsItsProductsAndAnUnpaidPurchaseEndsInTheFailure()
	{
		OpenMenu();
		Player.Click("GameInitLoading.PressShopDiamond");
		Player.Wait(1f);
		string shown = Player.Show();
		Assert.Contains(Shop + "grid/cellPrefab(Clone)/countText: Text \"660\"", shown);
		Assert.Contains(Shop + "grid/cellPrefab(Clone)/priceText: Text \"$5.99\"", shown);
		Assert.Contains(Shop + "packGrid/PackCell(Clone)/priceLabel: Text \"$12.99\"", shown);
		Assert.Contains(Shop + "packGrid/PackCell(Clone)/unlimited: Text \"2h\"", shown);

		int coins = Coins;
		Assert.StartsWith("clicked", Player.Click("cellPrefab(Clone)"));
		Player.Wait(1f);
		Assert.Contains("CommonPopUpView/messageText: Text \"Internet_Unconnect_Des\"", Player.Show());
		Assert.Equal(coins, Coins);
		Assert.Equal(1, UserStatusManager.Instance.GetFailPurchaseCount());
		Assert.False(Engine.AllObjects().Single(g => g.name == "BlockInputShield(Clone)").activeSelf);
		Assert.Equal(IAPData.IAPState.Failed, UserSocialManager.Instance.SocialSave.VerityIAPDic.Values.Single().State);
		AssertNoErrorsButOthers();
	}

	[Fact]
	public void APurchaseBeforeTheStoreIsReadyFailsAndAPaidOneIsGrantedWhenTheReceiptServerIsUnreachable()
	{
		// The store answers a frame after it is made: a purchase before that fails as the code says.
		OpenMenu(false);
		Player.Click("GameInitLoading.PressShopDiamond");
		Player.Wait(1f);
		MakeStore();
		Assert.StartsWith("clicked", Player.Click("cellPrefab(Clone)"));
		Assert.Equal(1, UserStatusManager.Instance.GetFailPurchaseCount());
		Assert.Empty(UserSocialManager.Instance.SocialSave.VerityIAPDic);
		Player.Click("CommonPopUpView/closeButton");
		Player.Wait(1f);

		// Paid by the test: the receipt server cannot be reached, and the code grants the coins then.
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
		Assert.Equal(coins + 200, Coins);
		Assert.Equal(coins + 200, new UserItem(0).GetUserItemNumber(UserItemManager.diamondId));
		Assert.Equal(0, UserStatusManager.Instance.GetFailPurchaseCount());
		Assert.Equal(1, UserStatusManager.Instance.GetIAPCount());
		Assert.Contains("CommonPopUpView/gridRect/rewardCell(Clone)/number: Text \"x200\"", Player.Show());
		AssertNoErrorsButOthers();
	}

	[Fact]
	public void ThePackSaleAndTheWeeklyCardShowTheirOffersAndEndUnpaid()
	{
		OpenMenu();
		UserStatusManager.Instance.SetClearedLevel(12);
		Player.Click("UIPackSale.StartToUpdate");
		Assert.Matches("GameInitLoading/PackSaleButton/timer: Text \"[0-2][0-9]:[0-5][0-9]:[0-5][0-9]\"", Player.Show());
		Player.Click("UIPackSale.OnClick");
		Player.Wait(1f);
		string shown = Player.Show();
		foreach (string text in new[] { "originalPrice: Text \"$4.99\"", "discountPrice: Text \"60%\"", "coinCount: Text \"300\"",
			"hammerCount: Text \"2\"", "unlimitCount: Text \"1\"", "price: Text \"$1.99\"" })
			Assert.Contains("PackSaleView(Clone)/" + text, shown);
		Player.Click("UIPackSaleView.OnPurchase");
		Player.Wait(1f);
		Assert.Contains("CommonPopUpView/messageText: Text \"Internet_Unconnect_Des\"", Player.Show());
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
		Assert.Equal(25, Coins);
		AssertNoErrorsButOthers();
	}

	[Fact]
	public void APackSaleRunsFromItsLevelUntilItEndsOrIsBought()
	{
		OpenMenu();
		GamePackSaleManager sales = GamePackSaleManager.Instance;
		UserStatusManager.Instance.SetClearedLevel(11);
		Assert.False(GamePackSaleManager.CanHavePack());
		UserStatusManager.Instance.SetClearedLevel(12);
		Assert.True(GamePackSaleManager.CanHavePack());
		// The first offer starts when it is first asked for, and runs for its 24 hours.
		Assert.Equal(1, sales.GetCurrentPackSale().Id);
		Assert.Equal(1, sales.GetCurrentPackSale().Id);
		UserStatusManager.Instance.SetLastPackSaleTick(DateTime.Now.AddHours(-24).Ticks);
		Assert.Null(sales.GetCurrentPackSale());
		// Bought: its tick is turned negative.
		UserStatusManager.Instance.SetLastPackSaleId(2);
		UserStatusManager.Instance.SetLastPackSaleTick(-DateTime.Now.Ticks);
		Assert.Null(sales.GetCurrentPackSale());
	}
}
