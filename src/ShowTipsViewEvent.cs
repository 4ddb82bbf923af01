using PelviRio;

/// <summary>
/// Asks for the tips view with its message and the action run when it closes.
/// </summary>
public class ShowTipsViewEvent : CitrusGameEvent
{
	public string message;
	public Callback callback;

	public ShowTipsViewEvent(string message, Callback callback)
	{
		this.message = message;
		this.callback = callback;
	}
}
