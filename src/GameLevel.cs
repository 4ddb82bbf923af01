using System;
using System.Collections.Generic;

/// <summary>
/// The level being played in the puzzle scene (GameMain.Level): its score, the rounds the player
/// has played, the limit counters (moves left), what is left of its targets and the stars earned.
/// </summary>
public class GameLevel
{
    private readonly LevelData mData;

    private readonly Dictionary<GameMain.LimitType, int> mLimits = new Dictionary<GameMain.LimitType, int>();

    /// <summary>
    /// What is left of each target, in the order of the level's targets.
    /// </summary>
    private readonly List<int> mTargetsLeft = new List<int>();

    public GameLevel(LevelData data)
    {
        mData = data;
        Id = data.Id;
        mLimits[GameMain.LimitType.Move] = data.Moves;
        foreach (LevelData.TargetData target in data.Targets)
        {
            mTargetsLeft.Add(target.Count);
        }
    }

    /// <summary>
    /// Level number, as counted by UserStatusManager's cleared and last-visited levels.
    /// </summary>
    public int Id { get; set; }

    public LevelData Data
    {
        get { return mData; }
    }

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
        return mLimits[type];
    }

    /// <summary>
    /// Adds to the limit used, so a negative amount gives moves back.
    /// </summary>
    public void AddLimitCounter(GameMain.LimitType type, int count)
    {
        mLimits[type] -= count;
    }

    public void AddScore(int score)
    {
        GameScore += score;
    }

    /// <summary>
    /// The stars the score has reached, one for each of the level's star scores.
    /// </summary>
    public int GetStarsNum()
    {
        int stars = 0;
        foreach (int starScore in mData.StarScores)
        {
            if (GameScore >= starScore)
            {
                stars++;
            }
        }
        return stars;
    }

    /// <summary>
    /// What is left of the level's index-th target.
    /// </summary>
    public int GetTargetLeft(int index)
    {
        return mTargetsLeft[index];
    }

    /// <summary>
    /// Counts popped things of the type toward the targets of that type; a target stops at 0.
    /// </summary>
    public void AddTargetCount(GameMain.TargetType type, int count)
    {
        for (int i = 0; i < mTargetsLeft.Count; i++)
        {
            if (mData.Targets[i].Type == type)
            {
                mTargetsLeft[i] = Math.Max(0, mTargetsLeft[i] - count);
            }
        }
    }

    public bool IsTargetMet()
    {
        return mTargetsLeft.TrueForAll(left => left == 0);
    }

    /// <summary>
    /// Ends the level, won or lost.
    /// </summary>
    public void EndGame(bool win)
    {
        GameMain.Instance.State = GameMain.GameState.GameOver;
        if (win)
        {
            GameMain.Instance.ShowGameWin();
        }
        else
        {
            GameMain.Instance.ShowGameFail();
        }
    }
}
