/*
 * main management for user data storage
 * this is the static class for user data (save system data)
 * it has : 
 * 1. Level Data
 * 2. Ally Data
 * 3. Profiles Data
 */

public class UserDataManager
{
    private static UserDataManager sSelf = null;

    public UserLevelData LevelDataSave;
    public UserAlly AllySave;
    public UserProfiles ProfilesSave;

    /// <summary>
    /// This is a lazy singleton with no locking. It is meant to be used from the main thread only.
    /// </summary>
    public static UserDataManager Instance
    {
        get
        {
            if(sSelf == null)
            {
                sSelf = new UserDataManager();
                sSelf.Init();
            }
            return sSelf;
        }
    }

    /// <summary>
    /// Bound to whichever user is current the first time Instance is read. Switching user later
    /// does not rebuild these saves.
    /// </summary>
    protected void Init()
    {
        int user = UserStatusManager.Instance.GetCurrentUser();
        LevelDataSave = new UserLevelData(user);
        AllySave = new UserAlly(user);
        ProfilesSave = new UserProfiles(user);
    }

    //save all data changes to file
    public void SaveData()
    {
        LevelDataSave.Save();
        AllySave.Save();
    }

    public void SaveProfiles()
    {
        ProfilesSave.Save();
    }
}
