using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>J23 and J24: recipes cooked in the kitchen, quests taken, given up and submitted for the dishes.</summary>
public class KitchenQuestTests : GameTest
{
	[Fact]
	public void RecipesAreListedAndCookedFromTheirFoods()
	{
		StartWith();
		Player.Command("load GameKitchenMain");
		Player.Wait(1f);
		string shown = Player.Show();
		Assert.Contains("recipeList/Grid/UIItem(Clone)/TargetItem/itemImage: Image item_101", shown);
		Assert.Contains("recipeList/Grid/UIItem(Clone)/TargetItem/itemImage: Image item_103", shown);
		Player.Click("Grid/UIItem(Clone)/TargetItem/helpButton");
		Assert.Contains("GameKitchenMain/recipeHelp: Text \"Berry cake: cook it in the kitchen\"", Player.Show());

		// Berry cake takes 2 flour and 3 berries; honey cookie waits for level 5.
		UserItemManager.Instance.AddItem(201, 3);
		Player.Click("GameKitchenMain.Cook", "101");
		Assert.Contains("PopupPanel(Clone)/popupText: Text \"Not enough Berries\"", Player.Show());
		UserItemManager.Instance.AddItem(202, 3);
		Player.Click("GameKitchenMain.Cook", "102");
		Assert.Contains("PopupPanel(Clone)/popupText: Text \"Clear level 5 first\"", Player.Show());
		Player.Click("GameKitchenMain.Cook", "101");

		Restart();
		Assert.Equal(1, new UserKitchen(0).ReadyFood[101]);
		Assert.Equal(1, UserItemManager.Instance.GetCount(201));
		Assert.Equal(0, UserItemManager.Instance.GetCount(202));
	}

	[Fact]
	public void AQuestIsSubmittedOnlyWithItsDishesAndAGivenUpOneIsReplaced()
	{
		StartWith();
		Player.Command("load GameQuestMain");
		Player.Wait(1f);
		Quest shown = GameQuestMain.Instance.Quests[5];
		Assert.Contains("questDetail/Coins: Text \"" + shown.Bonus + "\"", Player.Show());
		Assert.Equal(6, new UserRandomTask(0).UserRandomTasks.Values.Count(q => q.Bonus > 0));

		Player.Click("questDetail/Submit");
		Assert.Contains("PopupPanel(Clone)/popupText: Text \"Not enough Berry cake: cook it in the kitchen\"", Player.Show());
		Assert.Equal(25, UserItemManager.Instance.GetCount(UserItemManager.diamondId));

		// A new player's quests ask for at most five berry cakes.
		UserItemManager.Instance.AddItem(201, 10);
		UserItemManager.Instance.AddItem(202, 15);
		Player.Command("load GameKitchenMain");
		Player.Wait(1f);
		for (int i = 0; i < 5; i++)
			Player.Click("GameKitchenMain.Cook", "101");
		Player.Command("load GameQuestMain");
		Player.Wait(1f);
		Quest quest = GameQuestMain.Instance.Quests[5];
		Player.Click("questDetail/Submit");
		Assert.Equal(25 + quest.Bonus, UserItemManager.Instance.GetCount(UserItemManager.diamondId));
		Assert.Equal(5 - quest.Bonus, new UserKitchen(0).ReadyFood.GetValueOrDefault(101));
		Assert.NotSame(quest, GameQuestMain.Instance.Quests[5]);

		Quest first = GameQuestMain.Instance.Quests[0];
		Player.Click("questGrid/Quest(Clone)");
		Player.Click("questDetail/GiveUp");
		Assert.NotSame(first, GameQuestMain.Instance.Quests[0]);
		Assert.Equal(GameQuestMain.Instance.Quests[0].canShowTicks, new UserRandomTask(0).UserRandomTasks[0].canShowTicks);
	}
}
