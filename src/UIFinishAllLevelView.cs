/*
 * Completion popup whose text depends on whether an event level is active. It lets a caller
 * replace the default close with a callback.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using PelviRio;

public class UIFinishAllLevelView : UIMoveAnimationView
{
	public Text infoText;

	private Callback callback;

	public UIFinishAllLevelView()
	{
	}

	public void ShowWithCallback(Callback cb=null)
	{
		Show();
		callback = cb;
		if (GameLevelManager.Instance.SpecialLevel == SpecialLevelType.SpecialLevelTypeEmpty)
		{
			infoText.text = "Memorable moment! \nYou've completed \nall levels so far! \nNew levels will come soon!" + "\n";
		}
		else
		{
			infoText.text = "Memorable moment! \nYou've completed \nall event levels! ";
		}
	}

	public override void Close()
	{
		// With a callback, buttons are disabled and the callback runs in place of base.Close.
		if (callback == null)
		{
			base.Close();
		}
		else
		{
			ToggleButtonActive(false);
			callback();
		}
	}
}
