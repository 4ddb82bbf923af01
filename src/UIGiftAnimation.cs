/*
 * Holds a playing flag that other code raises and clears through StartPlaying and EndPlaying, and
 * plays the sound effect named by clipName.
 */
using UnityEngine;

public class UIGiftAnimation : MonoBehaviour
{
	public string clipName;
	bool IsPlaying = false;
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void StartPlaying()
    {
        IsPlaying = true;
    }

    public void EndPlaying()
    {
        IsPlaying = false;
    }

    public bool IsAnimationPlaying()
    {
        return IsPlaying;
    }

    public void PlaySound()
    {
		GameSoundManager.Instance.PlaySFX (clipName);
    }
}
