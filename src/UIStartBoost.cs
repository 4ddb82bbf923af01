using UnityEngine;

public class UIStartBoost : MonoBehaviour
{
    public int ItemId;

	// Use this for initialization
	void Start ()
    {
	}
	
	// Update is called once per frame
	void Update ()
    {
	}

    public void OnBoosterSelected()
    {
        GameTutorialMain.Instance.CheckIsTutorialBtn(GameTutorialMain.eBtnType.common);
    }
}
