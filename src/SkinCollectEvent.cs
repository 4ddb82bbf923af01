using PelviRio;

/// <summary>
/// Raised when the player gains the skin of one character.
/// </summary>
public class SkinCollectEvent : CitrusGameEvent
{
	public int charId;

	public SkinCollectEvent(int charId)
	{
		this.charId = charId;
	}
}
