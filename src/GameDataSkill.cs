using System.Collections.Generic;

/// <summary>A pet skill from the "Skill" table.</summary>
public class GameDataSkill : GameDataManager.IDataWrapper
{
    /// <summary>What one act of a skill does on the board.</summary>
    public class SkillActData
    {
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
}
