/// <summary>Values of GameLevelManager.SpecialLevel: 0 a normal level, 1 the sunflower event, 2 the chick event.</summary>
public static class SpecialLevelType
{
    public const int SpecialLevelTypeEmpty = 0;
    public const int SpecialLevelTypeChick = 2;
}
