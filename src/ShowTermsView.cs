using PelviRio;

/// <summary>
/// Carries no data; asks for the terms view.
/// </summary>
public class ShowTermsView : CitrusGameEvent
{
}
