using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scrolls a grid (the object it sits on) so that one child's cell is centred.
/// </summary>
public class CenterOnChild : MonoBehaviour
{
    /// <summary>
    /// The child now centred.
    /// </summary>
    public Transform CenteredChild { get; private set; }

    /// <summary>
    /// Called once every child of the grid exists: centres the planet where the player plays on
    /// (the grid's first child is a spacer before the first planet). The cells stand one cell
    /// height apart, so the grid moves up by that much a child.
    /// </summary>
    public void Init()
    {
        int child = GameLevelManager.Instance.ChangeLevelToPlanet(UserStatusManager.Instance.GetClearedLevel()) + 1;
        CenteredChild = transform.GetChild(child);
        transform.localPosition = new Vector3(0f, child * GetComponent<GridLayoutGroup>().cellSize.y, 0f);
    }
}
