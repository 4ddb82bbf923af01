using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The levels, one file each in Resources/Levels (1.json, 2.json, ...), and the state of the level
/// about to be played: the boosters taken into it, the special (event) level, event and banner flags.
/// </summary>
public class GameLevelManager : GameDataManager
{
    private const string LevelFolder = "Levels/";
    private const int PlanetLastLevelsId = 9;
    private const int TutorLevelCountId = 12;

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
            LevelData level = (LevelData)GDEDataManagerEx.Build(typeof(LevelData), MiniJSON.Json.Deserialize(asset.text));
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

    /// <summary>The planets of the map: the last level on each, from "Array" record 9.</summary>
    private static List<int> PlanetLastLevels()
    {
        return (GameArrayManager.Instance.ArrayDic[PlanetLastLevelsId] as GameDataArray).Value;
    }

    public int GetPlanetCount()
    {
        return PlanetLastLevels().Count;
    }

    /// <summary>The last level on the planet; 0 before the first planet.</summary>
    public int MaxWorldOnPlanet(int planetIndex)
    {
        return planetIndex < 0 ? 0 : PlanetLastLevels()[planetIndex];
    }

    /// <summary>The levels of the tutorial, "Value" record 12.</summary>
    public int GetTutorLevelCount()
    {
        return GameValueManager.Instance.GetValue(TutorLevelCountId).Value;
    }

    /// <summary>The planet where a player who has cleared level levels plays on: the one holding
    /// the next level, or the last planet.</summary>
    public int ChangeLevelToPlanet(int level)
    {
        int planet = 0;
        while (planet < GetPlanetCount() - 1 && level >= MaxWorldOnPlanet(planet))
        {
            planet++;
        }
        return planet;
    }
}
