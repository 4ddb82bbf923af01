using PelviRio;

/// <summary>
/// Changes the count of popup layers open (+1 when one opens, -1 when one closes).
/// </summary>
public class UpdatePopupLayerCount : CitrusGameEvent
{
	public int changeValue;

	public UpdatePopupLayerCount(int changeValue)
	{
		this.changeValue = changeValue;
	}
}
