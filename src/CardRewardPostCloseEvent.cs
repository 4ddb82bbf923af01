using PelviRio;

/// <summary>
/// Carries no data; raised after the card reward view has closed.
/// </summary>
public class CardRewardPostCloseEvent : CitrusGameEvent
{
}
