/*
 * Keeps six random-task slots as an index-to-Quest map saved under one tag. Any load that does not
 * yield exactly six entries, including a missing tag, replaces them with six blank quests. Each
 * blank quest has requirement and progress lists of five zeros.
 */
using UnityEngine;
using PelviRio;
using System.Collections.Generic;
using System;

public class UserRandomTask : UserData
{
    public static string SaveName = "UserRandomTask";

    public Dictionary<int, Quest> UserRandomTasks = new Dictionary<int, Quest>();

    protected string mDicName = "RandomTasK";

    public UserRandomTask(int id)
        : base(id)
    {
    }

    public override void Read(ES2Reader reader)
    {
        if (TagExists(mDicName))
        {
            UserRandomTasks = reader.ReadDictionary<int, Quest>(TagWithId(mDicName));
        }

        if (UserRandomTasks.Count != 6)
        {
            ResetUserRandomTasks();
        }
    }

    public override void Write(ES2Writer writer)
    {
        writer.Write(UserRandomTasks, TagWithId(mDicName));
    }

    protected override string GetFileName()
    {
        return SaveName;
    }

    /// <summary>
    /// Clears the slots, then adds six blank tasks keyed 0 to 5.
    /// </summary>
    void ResetUserRandomTasks()
    {
        UserRandomTasks.Clear();
        for (int i = 0; i < 6; i++)
        {
            List<int> require = new List<int>(5);
            List<int> progrss = new List<int>(5);
            for (int j = 0; j < 5; j++)
            {
                require.Add(0);
                progrss.Add(0);
            }
            // Each blank slot is stamped with the current local time in ticks.
            Quest q = new Quest(require, progrss, 0, System.DateTime.Now.Ticks);
            UserRandomTasks.Add(i, q);
        }
    }

    public bool IsBlank(int index)
    {
        return !UserRandomTasks.ContainsKey (index) || UserRandomTasks[index].Bonus == 0;
    }

    public void SetRandomTask(int index, Quest q)
    {
        // Replaces or adds the slot, without saving.
        if (UserRandomTasks.ContainsKey(index))
        {
            UserRandomTasks[index] = q;
        }
        else
        {
            UserRandomTasks.Add(index, q);
        }
    }

    public void SetRandomTasks(List<int> keys, List<Quest> quests)
    {
        if (keys.Count == quests.Count)
        {
            for (int i = 0; i < keys.Count; i++)
            {
                // Entries are added to the existing map without clearing it, and Dictionary.Add
                // throws ArgumentException for a key already present. Mismatched list lengths add
                // nothing and only log a warning.
                UserRandomTasks.Add(keys[i], quests[i]);
            }
        }
        else
        {
            GameDebug.LogWarning("Fetch datas error!");
        }
    }

    public void GetRandomTasks(ref List<int> keys, ref List<Quest> quests)
    {
        // Appends to the caller's lists. Dictionary Keys and Values enumerate in the same order,
        // so among the appended items keys[i] pairs with quests[i].
        keys.AddRange(UserRandomTasks.Keys);
        quests.AddRange(UserRandomTasks.Values);
    }
}
