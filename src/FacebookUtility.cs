using Facebook.Unity;

/// <summary>
/// Helpers for Facebook SDK results.
/// </summary>
public static class FacebookUtility
{
    /// <summary>
    /// A result can be used when there is one, it carries no error and the player did not cancel.
    /// </summary>
    public static bool ResultValid(IResult result)
    {
        return result != null && string.IsNullOrEmpty(result.Error) && !result.Cancelled;
    }
}
