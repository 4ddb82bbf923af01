using System.Collections.Generic;
using PelviRio;

/// <summary>
/// Per-user save block for ally data, created and saved with the level data by UserDataManager:
/// the ids of the pets the player owns. A pet whose skin the player gains (SkinCollectEvent, raised
/// by UserItemManager.TryToExchangeOrAdd for a claw-machine prize) is theirs and saved at once.
/// </summary>
public class UserAlly : UserData
{
    public static string SaveName = "UserAlly";

    /// <summary>
    /// Ids of the owned pets, as in the CharacterAlly table; none for a new player.
    /// </summary>
    public List<int> Allies = new List<int>();

    protected string mAlliesName = "Allies";

    public UserAlly(int id)
        : base(id)
    {
        CitrusEventManager.instance.AddListener<SkinCollectEvent>(OnSkinCollectEvent);
    }

    void OnSkinCollectEvent(SkinCollectEvent e)
    {
        Allies.Add(e.charId);
        Save();
    }

    public override void Read(ES2Reader reader)
    {
        // A missing tag keeps the empty list set by Reset, which runs before Load.
        if (TagExists(mAlliesName))
        {
            Allies = reader.ReadList<int>(TagWithId(mAlliesName));
        }
    }

    public override void Write(ES2Writer writer)
    {
        writer.Write(Allies, TagWithId(mAlliesName));
    }

    protected override string GetFileName()
    {
        return SaveName;
    }

    public override void Reset()
    {
        base.Reset();
        Allies.Clear();
    }
}
