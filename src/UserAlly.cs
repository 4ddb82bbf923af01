using System;
using PelviRio;

/// <summary>
/// Per-user save block for ally data, created and saved with the level data by UserDataManager.
/// No caller reads or writes an ally value yet, so what it stores is still to be decided.
/// </summary>
public class UserAlly : UserData
{
    public static string SaveName = "UserAlly";

    public UserAlly(int id)
        : base(id)
    {
    }

    public override void Read(ES2Reader reader)
    {
        throw new NotImplementedException();
    }

    public override void Write(ES2Writer writer)
    {
        throw new NotImplementedException();
    }

    protected override string GetFileName()
    {
        return SaveName;
    }
}
