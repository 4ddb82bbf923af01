using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The tutorial mask with the step's tip; a tap on it is a common tutorial button. Its shield
/// blocks taps while the mask animates.
/// </summary>
public class UITutorialMask : MonoBehaviour
{
    public Text Tip;

    Button mButton;

    void Awake()
    {
        mButton = GetComponent<Button>();
        mButton.onClick.AddListener(() => GameTutorialMain.Instance.CheckIsTutorialBtn(GameTutorialMain.eBtnType.common));
    }

    public void ShowShield()
    {
        mButton.interactable = false;
    }

    public void HideShield()
    {
        mButton.interactable = true;
    }
}
