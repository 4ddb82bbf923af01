using System.Collections;
using UnityEngine;
using PelviRio;
using I2.Loc;

/// <summary>
/// Scene main that holds the popups shared by the scenes: messages, rewards, the card reward, the
/// claw machine and its preview.
/// </summary>
public class UnitySceneWithCommonPopups : UnityScene
{
    UILottory mLottory;
    UILottoryPreview mLottoryPreview;

    /// <summary>
    /// True while the shared message or reward popup is open in the scene.
    /// </summary>
    public virtual bool HaveMessage()
    {
        return GetComponentsInChildren<UICommonPopup>().Length > 0;
    }

    /// <summary>
    /// True while the reward view is open in the scene.
    /// </summary>
    public virtual bool HaveRewardView()
    {
        return GetComponentsInChildren<UIRewardView>().Length > 0;
    }

    /// <summary>
    /// True while the weekly card reward view is open in the scene.
    /// </summary>
    public virtual bool HaveCardRewardView()
    {
        return GetComponentsInChildren<UICardRewardView>().Length > 0;
    }

    /// <summary>
    /// Opens (true) or closes (false) the claw machine.
    /// </summary>
    public void ShowLottoryView(bool bShow)
    {
        if (mLottory == null)
        {
            GameObject view = GameAssetManager.LoadUIGameObject("Menu/LottoryView", false);
            view.transform.SetParent(transform, false);
            mLottory = view.GetComponent<UILottory>();
        }
        mLottory.gameObject.SetActive(bShow);
    }

    /// <summary>
    /// Opens the preview of the claw machine's rewards.
    /// </summary>
    public void ShowLottoryPreviewView()
    {
        if (mLottoryPreview == null)
        {
            GameObject view = GameAssetManager.LoadUIGameObject("Menu/LottoryPreviewView", false);
            view.transform.SetParent(transform, false);
            mLottoryPreview = view.GetComponent<UILottoryPreview>();
        }
        mLottoryPreview.Show();
    }

    /// <summary>
    /// Shows the gain of character charId's skin, a message with its name, and ends when the player has dismissed it.
    /// </summary>
    public IEnumerator crProcessSkinGain(int charId)
    {
        CitrusEventManager.instance.Raise(new ShowMessageEvent("Skin_Gain", ScriptLocalization.Get(GameSkillManager.Instance.LoadAlly(charId).Name)));
        while (HaveMessage())
        {
            yield return null;
        }
    }
}
