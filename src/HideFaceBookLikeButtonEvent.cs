using PelviRio;

/// <summary>
/// Asks for the Facebook like button to be hidden after delay seconds.
/// </summary>
public class HideFaceBookLikeButtonEvent : CitrusGameEvent
{
	public float delay;

	public HideFaceBookLikeButtonEvent(float delay)
	{
		this.delay = delay;
	}
}
