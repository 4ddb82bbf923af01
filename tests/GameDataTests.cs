using System.Collections.Generic;
using Xunit;

public class GameDataTests : GameTest
{
	const string DataPath = "assets/abbundlesource/gde_data";

	// J3: the data loads by GameInitLoading's call, and the game's own code gets its answers from it.
	[Fact]
	public void GameDataLoadsAndTheManagersAnswer()
	{
		Assert.True(GDEDataManagerEx.InitData(DataPath));
		UserItemManager.Instance.ForceRefresh();

		// A new player (no level cleared) is asked only for the food its tier unlocks, as many as
		// fill the tier's 300 s at 60 s each: 5 for one item, 2 each for two, 1 each for more.
		Quest quest = Quest.CreateRand();
		Assert.All(quest.Source, id => Assert.Equal(101, id));
		Assert.All(quest.SourceCount, count => Assert.Equal(5 / quest.Source.Count, count));

		Assert.Equal(5, GameValueManager.Instance.GetValue((int)WaitMinEnum.StaminaMaxCount).Value);
		GameDataDiamond product = GameDiamondManager.Instance.GetDiamondDataByItemId(UnityIAPController.Prefix + UnityIAPController.DiamondIds[1]);
		Assert.Equal(660, product.diamondInformation.Diamond);
		Assert.Equal("Kitten", GameSkillManager.Instance.LoadAlly(2).Name);
	}

	[Fact]
	public void MissingDataAndIdsAreAnsweredAsTheCallersExpect()
	{
		// A missing file is refused and keeps what was loaded before.
		Assert.False(GDEDataManagerEx.InitData("assets/abbundlesource/none"));
		Assert.False(GDEDataManagerEx.GotData());
		Assert.True(GDEDataManagerEx.InitData(DataPath));
		Assert.False(GDEDataManagerEx.InitData("assets/abbundlesource/none"));
		Assert.True(GDEDataManagerEx.GotData());

		Assert.Null(GameItemManager.Instance.GetItem(999));
		Assert.Null(GameEventManager.Instance.GetEventData(99));
		Assert.Null(GameDiamondManager.Instance.GetDiamondDataByItemId("600162.unknown"));
		Assert.False(UserItemManager.Instance.HasAllyPiece(99, 0));
		Assert.Throws<KeyNotFoundException>(() => GameValueManager.Instance.GetValue(999));
	}
}
