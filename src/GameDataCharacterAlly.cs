using System.Collections.Generic;

/// <summary>A pet (ally) from the "CharacterAlly" table.</summary>
public class GameDataCharacterAlly : GameDataManager.IDataWrapper
{
    public int Id { get; set; }
    /// <summary>Localisation term of the name.</summary>
    public string Name { get; set; }
    /// <summary>Resources path of the icon sprite.</summary>
    public string Icon { get; set; }
    /// <summary>Pool name of the character prefab.</summary>
    public string PrefabName { get; set; }
    public List<int> SkillId { get; set; } = new List<int>();
    /// <summary>Item ids of the pieces that make up the pet.</summary>
    public List<int> PieceId { get; set; } = new List<int>();
    /// <summary>Item id of the pet's coupon.</summary>
    public int CouponId { get; set; }
}
