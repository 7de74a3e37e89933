// Stands in for the outside Math3D helper: vector geometry the game calls.
using UnityEngine;

public static class Math3D
{
    /// <summary>The vector lengthened by size (shortened when size is negative), keeping its direction.</summary>
    public static Vector3 AddVectorLength(Vector3 vector, float size)
    {
        return vector.normalized * (vector.magnitude + size);
    }
}
