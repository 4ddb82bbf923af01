using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// The levels, one file each in Resources/Levels (1.json, 2.json, ...), and the state of the level
/// about to be played: the boosters taken into it, the special (event) level, event and banner flags.
/// </summary>
public class GameLevelManager : GameDataManager
{
    private const string LevelFolder = "Levels/";

    private static GameLevelManager sSelf = null;

    private Dictionary<int, IDataWrapper> mLevelDic;

    private List<int> mGoLevelItems = new List<int>();

    /// <summary>The special level being played: a SpecialLevelType value, 0 for a normal level.</summary>
    public int SpecialLevel { get; set; }

    /// <summary>The booster given for free (by an ad) for the next level, or -1.</summary>
    public int FreeGoLevelItem { get; set; }

    public bool HaveBanner { get; set; }
    public bool IsInEvent { get; set; }
    public int EventLeftDays { get; set; }
    public bool IsInWeekEnd { get; set; }

    /// <summary>Set when a level is won for the first time: the menu then opens the next level.</summary>
    public bool GoToNextLevel { get; set; }
    public bool ShowPopup { get; set; }

    public static GameLevelManager Instance
    {
        get
        {
            if (sSelf == null)
            {
                sSelf = new GameLevelManager();
            }
            return sSelf;
        }
    }

    protected GameLevelManager()
    {
        mLevelDic = LoadLevels();
        FreeGoLevelItem = -1;
    }

    /// <summary>Reads the level files, numbered from 1 up to the first number with no file.</summary>
    private static Dictionary<int, IDataWrapper> LoadLevels()
    {
        Dictionary<int, IDataWrapper> dic = new Dictionary<int, IDataWrapper>();
        TextAsset asset;
        while ((asset = Resources.Load<TextAsset>(LevelFolder + (dic.Count + 1))) != null)
        {
            LevelData level = JsonSerializer.Deserialize<LevelData>(asset.text);
            level.Id = dic.Count + 1;
            dic.Add(level.Id, level);
        }
        return dic;
    }

    /// <summary>The boosters (item ids) taken into the next level.</summary>
    public List<int> GoLevelItems
    {
        get { return mGoLevelItems; }
    }

    public void SetGoLevelItem(int itemId)
    {
        mGoLevelItems.Add(itemId);
    }

    public void ClearLevelItem()
    {
        mGoLevelItems.Clear();
    }

    /// <summary>The level with that number, or null.</summary>
    public LevelData LoadLevel(int level)
    {
        return Find<LevelData>(mLevelDic, level);
    }

    public int GetLevelCount()
    {
        return mLevelDic.Count;
    }

    public int GetPlanetCount()
    {
        throw new NotImplementedException();
    }

    public int MaxWorldOnPlanet(int planetIndex)
    {
        throw new NotImplementedException();
    }

    public int GetTutorLevelCount()
    {
        throw new NotImplementedException();
    }

    public int ChangeLevelToPlanet(int level)
    {
        throw new NotImplementedException();
    }
}
