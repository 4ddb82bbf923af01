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
    /// A button was pressed; the tutorial step waiting for it moves on. Without a tutorial running
    /// no step waits.
    /// </summary>
    public void CheckIsTutorialBtn(int btnId)
    {
        if (GameTutorialManager.Instance.RunTutorial)
        {
            throw new NotImplementedException();
        }
    }

    public void CheckIsTutorialBtn(eBtnType type)
    {
        CheckIsTutorialBtn((int)type);
    }

    /// <summary>
    /// Removes every highlight the tutorial put over the screen; without a tutorial running there
    /// is none.
    /// </summary>
    public void RemoveAllOveride()
    {
        if (GameTutorialManager.Instance.RunTutorial)
        {
            throw new NotImplementedException();
        }
    }

    public void CheckTutorialLottory(int clearedLevel)
    {
        throw new NotImplementedException();
    }

    public void CheckTutorialToggleFinishLevel(int level)
    {
        throw new NotImplementedException();
    }
}
