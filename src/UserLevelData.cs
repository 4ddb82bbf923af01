/*
 * Keeps per-level best stars and scores, per-chapter reward flags and challenge scores. Each is an
 * int list indexed by level or chapter and saved under its own tag. The single-entry setters pad
 * missing indexes with zeros, keep only improvements, save and flag a status update. The bulk
 * setters replace a whole list without saving. Reading a missing tag leaves that list empty, since
 * Reset cleared it.
 */
using System.Collections.Generic;
using PelviRio;

public class UserLevelData : UserData
{
    public static string SaveName = "UserLevelData";

    List<int> UserLevelStarNums = new List<int>();      // Amount of the level start.
    List<int> UserChapterStarRewards = new List<int>(); // Is chapter's star num reward gotted. 

    List<int> UserLevelScores = new List<int>();        // Best score of level.

    List<int> UserChallengeLevelScores = new List<int>();

    protected string mLevelStarName = "LevelStars";
    protected string mStarRewardName = "ChapterStarRewards";
    string mLevelScoresName = "LevelScores";
    string mCLevelScoresName = "ChallengeLevelScores";

    public UserLevelData(int id)
        : base(id)
    {
    }

    public override void Read(ES2Reader reader)
    {
        if (this.TagExists(mLevelStarName))
        {
            UserLevelStarNums = reader.ReadList<int>(TagWithId(mLevelStarName));
        }

        if (this.TagExists(mStarRewardName))
        {
            UserChapterStarRewards = reader.ReadList<int>(TagWithId(mStarRewardName));
        }

        if (this.TagExists(mLevelScoresName))
        {
            UserLevelScores = reader.ReadList<int>(TagWithId(mLevelScoresName));
        }

        if (this.TagExists(mCLevelScoresName))
        {
            UserChallengeLevelScores = reader.ReadList<int>(TagWithId(mCLevelScoresName));
        }
    }

    public override void Write(ES2Writer writer)
    {
        writer.Write(UserLevelStarNums, TagWithId(mLevelStarName));
        writer.Write(UserChapterStarRewards, TagWithId(mStarRewardName));
        writer.Write(UserLevelScores, TagWithId(mLevelScoresName));
        writer.Write(UserChallengeLevelScores, TagWithId(mCLevelScoresName));
    }

    protected override string GetFileName()
    {
        return SaveName;
    }

    public override void Reset()
    {
        base.Reset();
        UserLevelStarNums.Clear();
        UserChapterStarRewards.Clear();
        UserLevelScores.Clear();
        UserChallengeLevelScores.Clear();
    }

    public void SetLevelStarNum(int index, int starNum)
    {
        // Only a higher star count replaces the old one. Past the end of the list, zeros fill the
        // gap: with 3 entries, index 5 and 2 stars, indexes 3 and 4 get 0 and index 5 gets 2. Save
        // runs in both branches, even when nothing changed.
        if (index < UserLevelStarNums.Count)
        {
            if (starNum > UserLevelStarNums[index])
            {
                UserLevelStarNums[index] = starNum;
            }
        }
        else
        {
            for (int i = UserLevelStarNums.Count; i < index; i ++ )
            {
                UserLevelStarNums.Add(0);
            }
            UserLevelStarNums.Add(starNum);
        }

        Save();
        UserStatusManager.Instance.TryToSetUpdateTicks();
    }

    public int GetLevelStarNum(int index)
    {
        // Levels never recorded read as 0 stars.
        if (index >= UserLevelStarNums.Count)
        {
            return 0;
        }
        return UserLevelStarNums[index];
    }

    public List<int> GetLevelStarNums()
    {
        // Returns the live list rather than a copy.
        return UserLevelStarNums;
    }

    public int GetLevelStarTotal()
    {
        int total = 0;
        // Sums every recorded level, not limited to the cleared range that GetLevelStarCount uses.
        for (int i = 0; i < UserLevelStarNums.Count; i++)
        {
            total += UserLevelStarNums[i];
        }
        return total;
    }

    public void SetLevelStarList(List<JSONObject> list)
    {
        UserLevelStarNums.Clear();
        for (int i = 0; i < list.Count; i++)
        {
            // Each element's n field is cast to int.
            UserLevelStarNums.Add((int)list[i].n);
        }
    }

    public int GetLevelStarCount(int from, int to)
    {
        int total = 0;
        // The upper bound is clamped to the cleared level, and both ends are inclusive. For
        // example, from 0 to 10 with 6 levels cleared sums indexes 0 through 6.
        if(to > UserStatusManager.Instance.GetClearedLevel())
        {
            to = UserStatusManager.Instance.GetClearedLevel();
        }
        for (int i = from; i <= to; i++)
        {
            total += GetLevelStarNum(i);
        }
        return total;
    }

    public bool IsGainedChapterStarReward(int index)
    {
        if (index >= UserChapterStarRewards.Count)
        {
            return false;
        }

        // A chapter counts as rewarded only when its flag is exactly 1.
        return UserChapterStarRewards[index] == 1;
    }

    public bool TryToGainChapterStarReward(int index)
    {
        // Only an existing 0 flag can be claimed. The list is filled only by Read and
        // SetChapterStarReward, so chapters beyond it always return false.
        if (index < UserChapterStarRewards.Count && UserChapterStarRewards[index] == 0)
        {
            UserChapterStarRewards[index] = 1;
            Save();
            UserStatusManager.Instance.TryToSetUpdateTicks();
            return true;
        }

        return false;
    }

    public void SetLevelStarNums(List<object> list)
    {
        UserLevelStarNums.Clear();
        // Elements must be boxed longs, because the foreach cast unboxes them; any other boxed
        // type throws InvalidCastException.
        foreach (long data in list)
        {
            UserLevelStarNums.Add((int)data);
        }
    }

    public void SetChapterStarReward(List<object> list)
    {
        UserChapterStarRewards.Clear();
        foreach (long data in list)
        {
            // Follows the same boxed-long rule as SetLevelStarNums.
            UserChapterStarRewards.Add((int)data);
        }
    }

    public List<int> GetChapterStarReward()
    {
        return UserChapterStarRewards;
    }

    public void SetLevelScores(int index, int score)
    {
        // Applies the same pad-and-keep-best rule as SetLevelStarNum, here to scores.
        if (index < UserLevelScores.Count)
        {
            if (score > UserLevelScores[index])
            {
                UserLevelScores[index] = score;
            }
        }
        else
        {
            for (int i = UserLevelScores.Count; i < index; i++)
            {
                UserLevelScores.Add(0);
            }
            UserLevelScores.Add(score);
        }

        Save();
        UserStatusManager.Instance.TryToSetUpdateTicks();
    }

    public int GetLevelScores(int index)
    {
        if (index < UserLevelScores.Count)
        {
            return UserLevelScores[index];
        }
        else
        {
            return 0;
        }
    }

    public List<int> GetLevelScoreList()
    {
        return UserLevelScores;
    }

    public void SetLevelScoreList(List<JSONObject> list)
    {
        UserLevelScores.Clear();
        for (int i = 0; i < list.Count; i++)
        {
            UserLevelScores.Add((int)list[i].n);
        }
    }

    public bool TryToSetChallengeLeverScores(int index, int score)
    {
        // A gap is padded with zeros, as in SetLevelScores; the score is set only when it is higher.
        for (int i = UserChallengeLevelScores.Count; i <= index; i++)
        {
            UserChallengeLevelScores.Add(0);
        }
        // After padding, index is always within the list, so a new level compares against 0 and
        // any positive score is stored.
        if (UserChallengeLevelScores[index] < score)
        {
            UserChallengeLevelScores[index] = score;
            Save();
            UserStatusManager.Instance.TryToSetUpdateTicks();
            return true;
        }
        return false;
    }

    public int GetChallengeLeverScores(int index)
    {
        if (index < UserChallengeLevelScores.Count)
        {
            return UserChallengeLevelScores[index];
        }
        return 0;
    }
}
