/*
 * A quest holds parallel lists of item ids and required counts, a bonus, and a tick value.
 * Serialize writes or reads the four fields under fixed keys, in the same order in both
 * directions. CreateRand builds a random quest for the cleared level: it draws how many items to
 * ask for, picks that many unlocked craftable foods, and gives every item one shared count
 * computed from recipe times. The bonus is the sum of those counts.
 */
using System.Collections.Generic;
using System;
using PelviRio;
using UnityEngine;

public class Quest : ISerializable
{
    public List<int> Source=new List<int>();
    public List<int> SourceCount = new List<int>();
    public int Bonus;
    public long canShowTicks;

    public Quest()
    {

    }
    public Quest(List<int> ids, List<int> counts, int bonus, long canShowTicks = 0)
    {
        Source.AddRange(ids.ToArray());
        SourceCount.AddRange(counts.ToArray());
        Bonus = bonus;
        this.canShowTicks = canShowTicks == 0 ? System.DateTime.Now.Ticks : canShowTicks;
    }

    public void Serialize(IArchive ar)
    {
        if (ar.IsSending())
        {
            ar.Serialize("Source", Source);
            ar.Serialize("SourceCount", SourceCount);
            ar.Serialize("Bonus", ref Bonus);
            ar.Serialize("canShowTicks", ref canShowTicks);
        }
        else if (ar.IsReceiving())
        {
            ar.Serialize("Source", Source);
            ar.Serialize("SourceCount", SourceCount);
            ar.Serialize("Bonus", ref Bonus);
            ar.Serialize("canShowTicks", ref canShowTicks);
        }
    }

    public static Quest CreateRand()
    {
        System.DateTime dateTimeNow = System.DateTime.Now;
        // Reseeding Unity's global random state from the current millisecond (0 to 999) also
        // changes every later Random call.
        UnityEngine.Random.seed = dateTimeNow.Millisecond;
        int count = UnityEngine.Random.Range(1, 5);
        int currLevelNum = UserStatusManager.Instance.GetClearedLevel();
        // Clamps to the last quest entry: with 10 entries and 12 cleared levels, entry 9 is used.
        if (currLevelNum >= GameQuestManager.Instance.QuestDic.Count)
            currLevelNum = GameQuestManager.Instance.QuestDic.Count - 1;

        GameDataQuest questData = GameQuestManager.Instance.GetQuestData(currLevelNum);

        /**
         * 随机生成任务 首先生成任务条件数 然后根据该条件数随机生成每个条件的数量
         */
        List<int> weights = questData.typeDict[count];
        // rand is 1 to 99. Subtracting the weights in turn picks the first index where their
        // running sum reaches rand. With weights 30, 70 and rand 45, minCount is 2. If the weights
        // sum below rand, minCount stays 0.
        int rand = UnityEngine.Random.Range(1, 100);
        int minCount = 0;
        for (int i = 0; i < weights.Count; ++i)
        {
            rand = rand - weights[i];
            if (rand <= 0)
            {
                minCount = i + 1;
                break;
            }
        }

        //去食物列表里随机 直到找到count个可接取的物品
        List<int> ids = new List<int>(count);
        // Slot 0 holds the quest's minimum time; slot i+1 holds the recipe time of the i-th
        // accepted item.
        float[] neededTime = new float[count + 1];
        neededTime[0] = (float)questData.min_time;
        // A rejected draw decrements i and retries, so the loop ends only after count items are
        // accepted. The same item can be accepted twice.
        for (int i = 0; i < count; i++)
        {
            List<int> itemids = new List<int>(GameItemManager.Instance.ItemDic.Keys);
            int rdIndex = UnityEngine.Random.Range(0, itemids.Count);
            int item = itemids[rdIndex];

            //是食品 就检查是不是可以制造的
            if (GameItemManager.Instance.IsFood(item))
            {
                int recipeId = GameItemManager.Instance.TryToGetFoodRecipe(item);
                if (recipeId > 0 && currLevelNum >= GameFoodManager.Instance.GetRecipe(recipeId).Unlock_Level)
                {
                    //食材检查通过 认证为可接取任务
                    ids.Add(item);
                    neededTime[i + 1] = GameFoodManager.Instance.GetRecipe(recipeId).CostTime;
                    continue;
                }
            }

            //上述过程检查任务物品是否可以获得 对于遗漏的（i--后continue） 重新找一个 
            i--;
        }

        int baseCount = (int)GameFormulaManager.GetResult(GameFormulaManager.FormulaName.RandomTaskRequirCount, neededTime);
        baseCount = (baseCount <= minCount) ? minCount : baseCount;
        //每个物品的任务数相同 qt为其总和
        int qt = 0;
        List<int> counts = new List<int>();
        for (int i = 0; i < ids.Count; ++i)
        {
            counts.Add(baseCount);
            qt += baseCount;
        }
        return new Quest(ids, counts, qt);
    }

}
