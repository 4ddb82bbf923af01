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

    /// <summary>
    /// The 1 passed here is a tutorial button id.
    /// </summary>
    public void OnBoosterSelected()
    {
        GameTutorialMain.Instance.CheckIsTutorialBtn(1);
    }
}
