/*
 * Plays a sound for each finished star and reports it, up to a limit set by SetStarCount. Each
 * StarNFinished callback plays its clip and raises UpdateStarInfoEvent with star number N and
 * bPostTreasure false, but only when starCount is at least N. The default of 3 lets all three fire
 * if SetStarCount is never called.
 */
using UnityEngine;
using PelviRio;

/// <summary>
/// Event carrying a star number and a treasure flag. Both are set by the constructor.
/// </summary>
public class UpdateStarInfoEvent : CitrusGameEvent
{
    public int starCount = 0;

    public bool bPostTreasure;

    public UpdateStarInfoEvent(int star, bool bTreasure)
    {
        starCount = star;

        bPostTreasure = bTreasure;
    }
}

public class UIStarSound : MonoBehaviour
{
    public string star1ClipName;

    public string star2ClipName;

    public string star3ClipName;

    private int starCount = 3;

	// Use this for initialization
	void Start ()
    {
	}
	
	// Update is called once per frame
	void Update ()
    {
	}

    public void SetStarCount(int count)
    {
        starCount = count;
    }

    #region callback function
    public void Star1Finished()
    {
        // With a count of 2, Star1Finished and Star2Finished play and raise, while Star3Finished
        // does nothing.
        if (starCount >= 1)
        {
            GameSoundManager.Instance.PlaySFX(star1ClipName);
            CitrusEventManager.instance.Raise(new UpdateStarInfoEvent(1, false));
        }
    }

    public void Star2Finished()
    {
        if (starCount >= 2)
        {
            GameSoundManager.Instance.PlaySFX(star2ClipName);
            CitrusEventManager.instance.Raise(new UpdateStarInfoEvent(2, false));
        }
    }

    public void Star3Finished()
    {
        if (starCount >= 3)
        {
            GameSoundManager.Instance.PlaySFX(star3ClipName);
            CitrusEventManager.instance.Raise(new UpdateStarInfoEvent(3, false));
        }
    }
    #endregion
}
