/// <summary>
/// Tutorial state shared by the scenes.
/// </summary>
public class GameTutorialManager
{
    /// <summary>
    /// Indexes into the saved tutorial progress (UserStatusManager.GetTutorials).
    /// </summary>
    public enum TutorialType
    {
        Claw_Machine,
        LevelSteps,     // the level tutorial steps a player has been shown (GameTutorialMain)
    }

    static GameTutorialManager sSelf;

    public static GameTutorialManager Instance
    {
        get
        {
            if (sSelf == null)
            {
                sSelf = new GameTutorialManager();
            }
            return sSelf;
        }
    }

    /// <summary>
    /// True while a tutorial is running.
    /// </summary>
    public bool RunTutorial { get; set; }
}
