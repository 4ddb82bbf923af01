using System;
using System.Collections.Generic;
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
    /// A step of the level tutorials (Resources/Tutorials.json, in the order a player meets them):
    /// as its level starts, or is finished (Finish), its comic plays if it has one, then its mask
    /// shows Tip with the object at Hilite (a path under the scene) brought above it.
    /// </summary>
    class Step
    {
        public int Level { get; set; }
        public bool Finish { get; set; }
        public bool Comic { get; set; }
        public string Tip { get; set; }
        public string Hilite { get; set; }
    }

    /// <summary>
    /// Seconds the comic plays.
    /// </summary>
    const float ComicTime = 3f;

    /// <summary>
    /// Seconds the mask takes to come in, its shield up meanwhile.
    /// </summary>
    const float MaskTime = 0.5f;

    List<Step> mSteps;

    /// <summary>
    /// The mask of the step being shown, or null.
    /// </summary>
    UITutorialMask mMask;

    void Awake()
    {
        mSteps = (List<Step>)GDEDataManagerEx.Build(typeof(List<Step>), MiniJSON.Json.Deserialize(Resources.Load<TextAsset>("Tutorials").text));
    }

    /// <summary>
    /// The steps a player has been shown, kept in the saved tutorial progress.
    /// </summary>
    int Shown
    {
        get
        {
            return (int)UserStatusManager.Instance.GetTutorials()[(int)GameTutorialManager.TutorialType.LevelSteps];
        }
        set
        {
            UserStatusManager.Instance.GetTutorials()[(int)GameTutorialManager.TutorialType.LevelSteps] = value;
            UserStatusManager.Instance.SaveData();
        }
    }

    /// <summary>
    /// A level has started: its steps not yet shown begin.
    /// </summary>
    public void CheckTutorialLevel(int level)
    {
        CheckSteps(level, false);
    }

    /// <summary>
    /// The first step not yet shown that belongs to the level's start or finish shows; those
    /// before it are passed by for good.
    /// </summary>
    void CheckSteps(int level, bool finish)
    {
        int next = mSteps.FindIndex(Shown, s => s.Level == level && s.Finish == finish);
        if (next >= 0)
        {
            Step step = mSteps[next];
            Shown = next + 1;
            if (step.Comic)
            {
                ShowComic(step);
            }
            else
            {
                ShowMask(step);
            }
        }
    }

    /// <summary>
    /// Plays the comic, then the step's mask. No animator states run here, so the comic's last
    /// state is left (GameAnimationSceneEndBehaviour) once it has played ComicTime.
    /// </summary>
    void ShowComic(Step step)
    {
        UIComic comic = GameAssetManager.LoadGameObject("UI/Tutorial/Comic").GetComponent<UIComic>();
        comic.transform.SetParent(UnityScene.GetCurrentScene().transform, false);
        comic.OnComplete = () => ShowMask(step);
        UnityTimer.Start(comic, ComicTime, () => new GameAnimationSceneEndBehaviour().OnStateExit(comic.GetComponent<Animator>(), new AnimatorStateInfo(), 0));
    }

    /// <summary>
    /// Shows the step's mask and tip over the scene with its object hilited. The mask's coming in
    /// is its animator's state: entered now (GameAnimationMaskStartBehaviour) and left once
    /// MaskTime has passed (GameAnimationMaskEndBehaviour).
    /// </summary>
    void ShowMask(Step step)
    {
        UnityScene scene = UnityScene.GetCurrentScene();
        mMask = GameAssetManager.LoadGameObject("UI/Tutorial/TutorialMask").GetComponent<UITutorialMask>();
        mMask.transform.SetParent(scene.transform, false);
        mMask.Tip.text = step.Tip;
        scene.HiliteObject(scene.transform.Find(step.Hilite).gameObject, false, 0);
        Animator animator = mMask.GetComponent<Animator>();
        new GameAnimationMaskStartBehaviour().OnStateEnter(animator, new AnimatorStateInfo(), 0);
        UnityTimer.Start(mMask, MaskTime, () => new GameAnimationMaskEndBehaviour().OnStateExit(animator, new AnimatorStateInfo(), 0));
    }

    /// <summary>
    /// A button was pressed; the tutorial step waiting for it moves on. A level step waits for a
    /// common one (a tap on its mask is one): its mask and hilites go, and the level's next step,
    /// if any, follows.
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
        if (mMask == null || btnId != (int)eBtnType.common)
        {
            return;
        }
        Destroy(mMask.gameObject);
        mMask = null;
        RemoveAllOveride();
        CheckSteps(mSteps[Shown - 1].Level, mSteps[Shown - 1].Finish);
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

    /// <summary>
    /// The level is won: its finish steps not yet shown begin.
    /// </summary>
    public void CheckTutorialToggleFinishLevel(int level)
    {
        CheckSteps(level, true);
    }
}
