using UnityEngine;

/// <summary>
/// The kitchen panel that the recipe list belongs to.
/// </summary>
public class UIKitchen : MonoBehaviour
{
}
