/*
 * Sets a layer on a transform's GameObject and, recursively and depth-first, on every descendant.
 */
using UnityEngine;

public class ObjectUtils : MonoBehaviour
{
    public static void SetLayerRecursive(Transform root, int layer)
    {
        root.gameObject.layer = layer;
        foreach (Transform transform in root)
        {
            SetLayerRecursive(transform, layer);
        }
    }
}
