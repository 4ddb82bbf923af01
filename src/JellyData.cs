/// <summary>Item ids the game names.</summary>
public static class JellyData
{
    /// <summary>The coins (item 1).</summary>
    public const int Diamond = 1;
}
