using UnityEngine;

/// <summary>
/// The level-goal counter of the puzzle hub.
/// </summary>
public class PuzzleCounter : MonoBehaviour
{
    /// <summary>
    /// The badge shape shown with a goal's picture.
    /// </summary>
    public enum PuzzleCounterType
    {
        None,
        Square,
        Round,
        Bubble,
        Rocket,
    }

    /// <summary>
    /// Index of the goal's picture among the goal sprites, which follow TargetType's order.
    /// </summary>
    public static int ChangeTypeToIndex(GameMain.TargetType type)
    {
        return (int)type;
    }
}
