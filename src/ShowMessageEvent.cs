using PelviRio;

/// <summary>
/// Asks for a message popup. message is the text or its localization key; extra, when set, is
/// shown with it (for example a price).
/// </summary>
public class ShowMessageEvent : CitrusGameEvent
{
	public string message;
	public string extra;

	public ShowMessageEvent(string message, string extra = null)
	{
		this.message = message;
		this.extra = extra;
	}
}
