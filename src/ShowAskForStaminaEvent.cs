using PelviRio;

/// <summary>
/// Carries no data; asks for the view that requests lives from friends.
/// </summary>
public class ShowAskForStaminaEvent : CitrusGameEvent
{
}
