using PelviRio;

/// <summary>
/// Turns the input shield on or off. bImage also shows the shield's images (a waiting
/// indicator); without it the shield is invisible.
/// </summary>
public class BlockUserInput : CitrusGameEvent
{
	public bool bBlockInput;
	public bool bImage;

	public BlockUserInput(bool bBlockInput, bool bImage = false)
	{
		this.bBlockInput = bBlockInput;
		this.bImage = bImage;
	}
}
