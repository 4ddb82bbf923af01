using PelviRio;

/// <summary>
/// Asks for the music volume (0 to 1) to be faded to over duration seconds.
/// </summary>
public class MusicVolumeEvent : CitrusGameEvent
{
	public float volume;
	public float duration;

	public MusicVolumeEvent(float volume, float duration)
	{
		this.volume = volume;
		this.duration = duration;
	}
}
