using PelviRio;

/// <summary>
/// Asks for the text input view: the callback receives the text entered, placeholder is shown
/// while it is empty, and charLimit bounds its length.
/// </summary>
public class ShowInputViewEvent : CitrusGameEvent
{
	public Callback<string> callback;
	public string placeholder;
	public int charLimit;

	public ShowInputViewEvent(Callback<string> callback, string placeholder, int charLimit)
	{
		this.callback = callback;
		this.placeholder = placeholder;
		this.charLimit = charLimit;
	}
}
