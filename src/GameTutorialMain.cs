using System;
using UnityEngine;
using PelviRio;

/// <summary>
/// Runs the tutorial steps: buttons report presses to it, and level and claw-machine screens ask
/// it whether a tutorial starts.
/// </summary>
public class GameTutorialMain : Singleton<GameTutorialMain>
{
    /// <summary>
    /// Button kinds; common is the id 1 that ordinary buttons pass.
    /// </summary>
    public enum eBtnType
    {
        common = 1,
    }

    /// <summary>
    /// A button was pressed; the tutorial step waiting for it moves on.
    /// </summary>
    public void CheckIsTutorialBtn(int btnId)
    {
        // The claw machine's tutorial waits for its button; the press ends it, saved as done.
        if (GameTutorialManager.Instance.RunTutorial && btnId == (int)GameTutorialBtnEnum.ClawMachine)
        {
            UserStatusManager.Instance.GetTutorials()[(int)GameTutorialManager.TutorialType.Claw_Machine] = 1;
            UserStatusManager.Instance.SaveData();
            GameTutorialManager.Instance.RunTutorial = false;
        }
    }

    public void CheckIsTutorialBtn(eBtnType type)
    {
        CheckIsTutorialBtn((int)type);
    }

    /// <summary>
    /// Removes every highlight the tutorial put over the screen.
    /// </summary>
    public void RemoveAllOveride()
    {
        UnityScene.GetCurrentScene().RemoveAllHilite();
    }

    /// <summary>
    /// The claw machine's tutorial runs while it is not done: the machine's first draw is then free.
    /// </summary>
    public void CheckTutorialLottory(int clearedLevel)
    {
        if (UserStatusManager.Instance.GetTutorials()[(int)GameTutorialManager.TutorialType.Claw_Machine] < 1)
        {
            GameTutorialManager.Instance.RunTutorial = true;
        }
    }

    public void CheckTutorialToggleFinishLevel(int level)
    {
        throw new NotImplementedException();
    }
}
