using System;
using System.Collections.Generic;

/// <summary>
/// The pets and their skills, from the "CharacterAlly" (pet ids from 1), "Skill" and
/// "SkillTarget" tables.
/// </summary>
public class GameSkillManager : GameDataManager
{
    public const string AllySchema = "CharacterAlly";
    public const string SkillSchema = "Skill";
    public const string TargetSchema = "SkillTarget";

    private static GameSkillManager sSelf = null;

    private Dictionary<int, IDataWrapper> mAllyDic;
    private Dictionary<int, IDataWrapper> mSkillDic;
    private Dictionary<int, IDataWrapper> mTargetDic;

    public static GameSkillManager Instance
    {
        get
        {
            if (sSelf == null)
            {
                sSelf = new GameSkillManager();
            }
            return sSelf;
        }
    }

    protected GameSkillManager()
    {
        mAllyDic = LoadDic<GameDataCharacterAlly>(AllySchema);
        mSkillDic = LoadDic<GameDataSkill>(SkillSchema);
        mTargetDic = LoadDic<GameDataSkill.TargetData>(TargetSchema);
    }

    /// <summary>The pet with that id, or null.</summary>
    public GameDataCharacterAlly LoadAlly(int id)
    {
        return Find<GameDataCharacterAlly>(mAllyDic, id);
    }

    /// <summary>The skill with that id, or null.</summary>
    public GameDataSkill LoadSkill(int id)
    {
        return Find<GameDataSkill>(mSkillDic, id);
    }

    /// <summary>The skill target with that id, or null.</summary>
    public GameDataSkill.TargetData LoadTarget(int id)
    {
        return Find<GameDataSkill.TargetData>(mTargetDic, id);
    }

    public int GetPetCount()
    {
        return mAllyDic.Count;
    }

    /// <summary>Pool name of the pet's prefab; throws for an unknown pet.</summary>
    public string GetCharPrefabNameById(int id)
    {
        GameDataCharacterAlly ally = LoadAlly(id);
        if (ally == null)
        {
            throw new KeyNotFoundException("No pet with id " + id);
        }
        return ally.PrefabName;
    }

    /// <summary>Whether the player has the pet (UserAlly's owned pets).</summary>
    public bool AllyAvailable(int id)
    {
        return UserDataManager.Instance.AllySave.Allies.Contains(id);
    }

    /// <summary>The blocks that an act of a skill triggered at a block reaches: the block and those
    /// up to the act's Range around it.</summary>
    public PuzzlePatternGroup GetTargetsInRange(PuzzleBlockInstance trigger, GameDataSkill.SkillActData data)
    {
        return new PuzzlePatternGroup(trigger, PuzzlePatternGroup.Pattern.Area, 0, data.Range, PuzzleNodeInstance.NodeValue.None);
    }
}
