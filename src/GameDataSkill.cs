using System.Collections.Generic;

/// <summary>A pet skill from the "Skill" table.</summary>
public class GameDataSkill : GameDataManager.IDataWrapper
{
    /// <summary>What one act of a skill does on the board.</summary>
    public class SkillActData
    {
        /// <summary>The act's class, after "PuzzleSkillAct" (e.g. "RandomBombing").</summary>
        public string Act { get; set; }
        /// <summary>Whether the act waits for the player to pick a node; else it acts when the pet casts.</summary>
        public bool Pick { get; set; }
        /// <summary>How many blocks around a hit block the act reaches (GameSkillManager.GetTargetsInRange).</summary>
        public int Range { get; set; }
        public List<int> Damage { get; set; } = new List<int>();
        /// <summary>Possible counts of blocks hit, with their chances at the same index in CountProb.</summary>
        public List<int> Count { get; set; } = new List<int>();
        public List<float> CountProb { get; set; } = new List<float>();
        /// <summary>Id of the skill's TargetData.</summary>
        public int TargetId { get; set; }
    }

    /// <summary>Node values a skill aims at, from the "SkillTarget" table.</summary>
    public class TargetData : GameDataManager.IDataWrapper
    {
        public int Id { get; set; }
        public List<int> Values { get; set; } = new List<int>();
    }

    public int Id { get; set; }
    /// <summary>Localisation term of the description.</summary>
    public string Desc { get; set; }
    /// <summary>MP the pet gathers (one a node the player pops) before it can cast the skill.</summary>
    public int MP { get; set; }
    /// <summary>The hit effect and the sound of the cast (CharacterAnimControll.CastSkillDoneEvent).</summary>
    public string HitEff { get; set; }
    public string SFX { get; set; }
    public List<SkillActData> Acts { get; set; } = new List<SkillActData>();
}
