/// <summary>
/// Condition a KismetTrigger polls each update; true starts its task.
/// </summary>
public delegate bool KismetEvaluation();
