using PelviRio;

/// <summary>
/// Carries no data; asks for the feedback view.
/// </summary>
public class ShowFeedbackEvent : CitrusGameEvent
{
}
