/*
 * Stores the player's language as one tagged string, defaulting to English.
 */
using UnityEngine;
using PelviRio;

public class UserProfiles : UserData
{
    public static string SaveName = "UserProfiles";

    protected string mLang = "English";
    protected string mLangName = "Lang";

    public UserProfiles(int id)
        :base(id) { }

    public override void Read(ES2Reader reader)
    {
        if (TagExists(mLangName))
        {
            // Only a stored value overrides the English default set by Reset.
            mLang = reader.Read<string>(TagWithId(mLangName));
        }
    }
    public override void Write(ES2Writer writer)
    {
         writer.Write(mLang, TagWithId(mLangName));
    }

    protected override string GetFileName()
    {
        return SaveName;
    }

    public override void Reset()
    {
        base.Reset();
        mLang = "English";
    }

    public string Lang
    {
        get { return this.mLang; }
        // Setting the value does not save; Save must follow for it to persist.
        set { mLang = value; }
    }
}
