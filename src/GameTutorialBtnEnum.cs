/// <summary>
/// Tutorial button ids passed to GameTutorialMain.CheckIsTutorialBtn. Ordinary buttons pass 1
/// (GameTutorialMain.eBtnType.common); the claw machine's value is kept apart from it.
/// </summary>
public enum GameTutorialBtnEnum
{
    ClawMachine = 2,
}
