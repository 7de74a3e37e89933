using UnityEngine;

/// <summary>
/// The edges of the play area: a square of the map's size centred on the world origin.
/// </summary>
public class LevelBoundaries : MonoBehaviour
{
    private int mSize;

    public void SetSize(int mapSize)
    {
        mSize = mapSize;
    }

    /// <summary>
    /// Moves a point back inside the edges; the height is kept.
    /// </summary>
    public Vector3 ClampPoint(Vector3 p)
    {
        float half = mSize * 0.5f;
        p.x = Mathf.Clamp(p.x, -half, half);
        p.z = Mathf.Clamp(p.z, -half, half);
        return p;
    }
}
