/*
 * Base for per-user save records kept with Easy Save 2. Each subclass names a file, then writes
 * and reads its fields under tags suffixed with the user ID. Construction resets defaults, loads
 * the file and saves it back, so a missing file or tag ends up stored with default values.
 */
using UnityEngine;
using System.IO;
using PelviRio;

public abstract class UserData
{
    protected int mUserId;

    public abstract void Write(ES2Writer writer);
    public abstract void Read(ES2Reader reader);

    protected UserData() {}

    protected UserData(int uid)
    {
        mUserId = uid;

        // C# runs subclass field initializers before this body, so the overridden Reset and Read
        // already see their collections.
        this.Reset();
        this.Load();
        this.Save();
    }

    protected virtual string TagWithId(string tag)
    {
        return tag + "_" + mUserId.ToString();
    }

    protected abstract string GetFileName();

    public virtual void Save()
    {
        using (var writer = ES2Writer.Create(this.GetFileName()))
        {
            this.Write(writer);
            writer.Save();
        }
    }

    public virtual void Load()
    {
        string fileName = GetFileName();
        if (!ES2.Exists(fileName))
        {
            using (var writer = ES2Writer.Create(GetFileName()))
            {
                writer.Save();
            }
        }

        using (var reader = ES2Reader.Create(GetFileName()))
        {
            Read(reader);
        }
    }

    public virtual void Reset() { }

    public virtual bool TagExists(string fieldName)
    {
        return ES2.Exists(GetFileName() + "?Tag="  + TagWithId(fieldName));
    }
}
