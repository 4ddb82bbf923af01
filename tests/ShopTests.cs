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
	static void OpenMenu(bool waitForStore = true)
	{
		GDEDataManagerEx.InitData("assets/abbundlesource/gde_data");
		Player.LoadScene("GameInitLoading");
		Player.Wait(0.5f);
		UserItemManager.Instance.ForceRefresh();
		UserStatusManager.Instance.RefreshStatus();
		NetworkHost.Instance.iapController = new UnityIAPController();
		if (waitForStore)
			Player.Wait(0.5f);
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
}
