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
        // The last instance to wake replaces Instance; earlier ones are kept because they are not
        // destroyed.
        Instance = this;
		// Keeps these settings across scene loads.
		DontDestroyOnLoad(gameObject);
    }
}
