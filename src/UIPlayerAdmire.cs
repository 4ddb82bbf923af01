/*
 * Rates a move by its pop count and plays the matching praise. GetAdmire maps PopCount to a tier.
 * Play shows only that tier's image and plays its sound; after AnimationTime it hides everything
 * and calls onComplete. PlayerAdmirePlaying reports whether any tier image is still shown.
 */
using UnityEngine;
using PelviRio;

// All Admire related are handled by this class
// it will check count for's number and play applicable animation/sound
public class UIPlayerAdmire : MonoBehaviour 
{
	public enum AdmireType
	{
		None = -1,
		Sad = 0,
		Good = 1,
		Excellent = 2,
		Amazing = 3,
		Count = 4,
	}

	[SerializeField]
	private UnityEngine.UI.Image Good;

	[SerializeField]
	private UnityEngine.UI.Image Excellent;

	[SerializeField]
	private UnityEngine.UI.Image Amazing;

	[SerializeField]
	private string SFXGoodName;

	[SerializeField]
	private string SFXExcellentName;

	[SerializeField]
	private string SFXAmazingName;

	[SerializeField]
	private float AnimationTime = 1.5f;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

  public static AdmireType GetAdmire(PuzzleSceneInstance scene) {
    AdmireType admire = AdmireType.None;
    int popCount = scene.GamePuzzleInfo.PopCount;

    // Thresholds are checked from the top: 20 or more gives Amazing, 15 to 19 Excellent, 10 to 14
    // Good, and below 10 None, so 17 gives Excellent; Sad is never returned.
    if ( popCount >= 20 )
    {
        admire = AdmireType.Amazing;
    }
    else if ( popCount >= 15 )
    {
        admire = AdmireType.Excellent;
    }
    else if ( popCount >= 10 )
    {
        admire = AdmireType.Good;
    }

    return admire;
  }

	public void Play(PelviRio.Callback onComplete, AdmireType type )
	{
        gameObject.SetActive( true );
        Good.gameObject.SetActive((type == AdmireType.Good));
        Excellent.gameObject.SetActive((type == AdmireType.Excellent));
        Amazing.gameObject.SetActive((type == AdmireType.Amazing));

		if (type == AdmireType.Good)
		{
			GameSoundManager.Instance.PlaySFX ( SFXGoodName );
		} 
		else if (type == AdmireType.Excellent) 
		{
			GameSoundManager.Instance.PlaySFX ( SFXExcellentName );
		} 
		else if (type == AdmireType.Amazing) 
		{
			GameSoundManager.Instance.PlaySFX ( SFXAmazingName );
		}
		// For None no timer starts, so onComplete is not called and this object stays active; Sad
		// starts the timer but shows no image and plays no sound.
		if (type != AdmireType.None)
		{
        // The timer runs on GameMain.Instance, not on this component.
        UnityTimer.Start(GameMain.Instance, AnimationTime, () => 
        {
          gameObject.SetActive(false);
          Good.gameObject.SetActive(false);
          Excellent.gameObject.SetActive(false);
          Amazing.gameObject.SetActive(false);
          if (onComplete != null)
          {
            onComplete();
          }
        });
		}
	}

    public bool PlayerAdmirePlaying()
    {
        return Good.gameObject.activeSelf || Excellent.gameObject.activeSelf || Amazing.gameObject.activeSelf; 
    }
}
