using PelviRio;

/// <summary>
/// Asks for the view announcing the hours of unlimited lives just gained.
/// </summary>
public class ShowUnlimitedViewEvent : CitrusGameEvent
{
	public int hours;

	public ShowUnlimitedViewEvent(int hours)
	{
		this.hours = hours;
	}
}
