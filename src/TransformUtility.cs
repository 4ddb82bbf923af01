using UnityEngine;

public static class TransformUtility
{
    public static void SetParent(Transform child, Transform parent, bool worldPositionStays)
    {
        child.SetParent(parent, worldPositionStays);
    }
}
