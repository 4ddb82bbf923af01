using PelviRio;

/// <summary>
/// Carries no data; asks for the Facebook like button to be shown.
/// </summary>
public class ShowFaceBookLikeButtonEvent : CitrusGameEvent
{
}
