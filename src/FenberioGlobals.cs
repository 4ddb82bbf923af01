using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using PelviRio;

public class FenberioGlobals : MonoBehaviour
{
	public static FenberioGlobals Instance;
	public bool AutoPlay = false;
	public bool EasyItem = false;
	public bool EasySkill = false;

	public AnimationCurve defaultUIEnter;
	public AnimationCurve defaultUIClose;
	public AnimationCurve defaultUIFadeIn;
	public AnimationCurve defaultUIFadeOut;

    void Awake()
    {
        // A copy that wakes with the scene loaded again destroys itself, so the first instance and
        // the settings changed on it stay.
        if (Instance && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
		// Keeps these settings across scene loads.
		DontDestroyOnLoad(gameObject);
    }
}
