using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Recipes listed and unlocked in the kitchen, quests taken, given up and submitted for the dishes.</summary>
public class KitchenQuestTests : GameTest
{
	[Fact]
	public void RecipesAreListedAndUnlockedByTheClearedLevel()
	{
		StartWith((UserStatus.StatusType.MainLevel, 5));
		Player.Command("load GameKitchenMain");
		Player.Wait(1f);
		string shown = Player.Show();
		Assert.Contains("recipeList/Grid/UIItem(Clone)/TargetItem/itemImage: Image item_101", shown);
		Assert.Contains("recipeList/Grid/UIItem(Clone)/TargetItem/itemImage#3: Image item_103", shown);
		Player.Click("Grid/UIItem(Clone)/TargetItem/helpButton");
		Assert.Contains("GameKitchenMain/recipeHelp: Text \"Berry cake: cook it in the kitchen\"", Player.Show());

		// Honey cookie unlocks at level 5, apple pie at level 10.
		UserRecipe recipes = new UserRecipe(0);
		Assert.False(recipes.IsLocked(102));
		Assert.True(recipes.IsLocked(103));
	}

	[Fact]
	public void AQuestIsSubmittedOnlyWithItsDishesAndAGivenUpOneIsReplaced()
	{
		// A save that holds five of the six slots loads as six blank ones, which the scene fills.
		UserRandomTask saved = new UserRandomTask(0);
		saved.UserRandomTasks.Remove(5);
		saved.Save();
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
		new UserKitchen(0).AddReadyFood(101, 5);
		Player.Command("load GameQuestMain");
		Player.Wait(1f);
		Quest quest = GameQuestMain.Instance.Quests[5];
		Player.Click("questDetail/Submit");
		Assert.Equal(25 + quest.Bonus, UserItemManager.Instance.GetCount(UserItemManager.diamondId));
		Assert.Equal(5 - quest.Bonus, new UserKitchen(0).ReadyFood.GetValueOrDefault(101));
		Assert.NotSame(quest, GameQuestMain.Instance.Quests[5]);

		Quest second = GameQuestMain.Instance.Quests[1];
		Player.Click("questGrid/Quest(Clone)#2");
		Player.Click("questDetail/GiveUp");
		Assert.NotSame(second, GameQuestMain.Instance.Quests[1]);
		Assert.Equal(GameQuestMain.Instance.Quests[1].canShowTicks, new UserRandomTask(0).UserRandomTasks[1].canShowTicks);
	}
}
