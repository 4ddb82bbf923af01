/// <summary>
/// Where a Facebook login was started from, so the result can lead back to it.
/// </summary>
public enum FacebookLogInPlace
{
	None,
	AskForStamina,
}
