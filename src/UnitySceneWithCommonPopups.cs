using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Scene main that holds the popups shared by the scenes: messages, rewards, the card reward, the
/// claw machine and its preview.
/// </summary>
public class UnitySceneWithCommonPopups : UnityScene
{
    UILottory mLottory;
    UILottoryPreview mLottoryPreview;

    /// <summary>
    /// True while a message or reward popup is open.
    /// </summary>
    public virtual bool HaveMessage()
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// True while the reward view is open.
    /// </summary>
    public virtual bool HaveRewardView()
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// True while the weekly card reward view is open.
    /// </summary>
    public virtual bool HaveCardRewardView()
    {
        throw new NotImplementedException();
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
    /// Shows the gain of character charId's skin and ends when the player has dismissed it.
    /// </summary>
    public IEnumerator crProcessSkinGain(int charId)
    {
        throw new NotImplementedException();
    }
}
