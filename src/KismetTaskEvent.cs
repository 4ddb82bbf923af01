/// <summary>
/// Callback a Kismet task fires when it starts, completes, triggers or resets.
/// </summary>
public delegate void KismetTaskEvent();
