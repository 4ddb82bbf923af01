/// <summary>
/// Name of the user's cache save file. The game only ever deletes this file (with the other
/// saves when the player data is wiped), so only its name is kept here.
/// </summary>
public class UserCacheData
{
    public static string SaveName = "UserCacheData";
}
