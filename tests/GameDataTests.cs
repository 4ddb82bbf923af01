using Xunit;

public class GameDataTests : GameTest
{
	// The start loads the data, and the game's own code gets its answers from it.
	[Fact]
	public void GameDataLoadsAndAnswersTheGamesCode()
	{
		StartWith();

		// A new player (no level cleared) is asked only for the food its tier unlocks, as many as
		// fill the tier's 300 s at 60 s each: 5 for one item, 2 each for two, 1 each for more.
		Quest quest = Quest.CreateRand();
		Assert.All(quest.Source, id => Assert.Equal(101, id));
		Assert.All(quest.SourceCount, count => Assert.Equal(5 / quest.Source.Count, count));
	}
}
