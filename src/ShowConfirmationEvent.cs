using PelviRio;

/// <summary>
/// Asks for the confirmation view with its text, the action run on yes, and the view type.
/// </summary>
public class ShowConfirmationEvent : CitrusGameEvent
{
	public string info;
	public Callback yesCallback;
	public int type;

	public ShowConfirmationEvent(string info, Callback yesCallback, int type)
	{
		this.info = info;
		this.yesCallback = yesCallback;
		this.type = type;
	}
}
