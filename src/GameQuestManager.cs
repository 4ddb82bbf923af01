using System.Collections.Generic;

/// <summary>The quest tiers, from the "Quest" table: one per cleared level, Ids from 0.</summary>
public class GameQuestManager : GameDataManager
{
    public const string Schema = "Quest";

    private static GameQuestManager sSelf = null;

    public Dictionary<int, IDataWrapper> QuestDic;

    public static GameQuestManager Instance
    {
        get
        {
            if (sSelf == null)
            {
                sSelf = new GameQuestManager();
            }
            return sSelf;
        }
    }

    protected GameQuestManager()
    {
        QuestDic = LoadDic<GameDataQuest>(Schema);
    }

    /// <summary>The tier for that cleared level, or null.</summary>
    public GameDataQuest GetQuestData(int level)
    {
        return Find<GameDataQuest>(QuestDic, level);
    }
}
