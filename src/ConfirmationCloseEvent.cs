using PelviRio;

/// <summary>
/// Carries no data; raised when a confirmed purchase has closed its view.
/// </summary>
public class ConfirmationCloseEvent : CitrusGameEvent
{
}
