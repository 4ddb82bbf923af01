namespace PelviRio
{
	/// <summary>
	/// Base of every event sent through CitrusEventManager. Listeners are found by the exact
	/// type of the event raised.
	/// </summary>
	public class CitrusGameEvent
	{
	}
}
