using System;

/// <summary>
/// The level being played in the puzzle scene (GameMain.Level): its score, the rounds the player
/// has played, the limit counters (moves left) and the stars earned.
/// </summary>
public class GameLevel
{
    /// <summary>
    /// Level number, as counted by UserStatusManager's cleared and last-visited levels.
    /// </summary>
    public int Id { get; set; }

    public int GameScore { get; set; }

    /// <summary>
    /// Rounds (moves) the player has made in this level.
    /// </summary>
    public int PlayerRoundCounter { get; set; }

    /// <summary>
    /// What is left of the limit, e.g. the moves left for LimitType.Move.
    /// </summary>
    public int GetLimitCounter(GameMain.LimitType type)
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Adds to the limit used, so a negative amount gives moves back.
    /// </summary>
    public void AddLimitCounter(GameMain.LimitType type, int count)
    {
        throw new NotImplementedException();
    }

    public void AddScore(int score)
    {
        throw new NotImplementedException();
    }

    public int GetStarsNum()
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Ends the level, won or lost.
    /// </summary>
    public void EndGame(bool win)
    {
        throw new NotImplementedException();
    }
}
