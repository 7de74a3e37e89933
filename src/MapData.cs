using UnityEngine;

/// <summary>
/// A map's settings: its size and how its sky, light and fog look.
/// </summary>
public class MapData : MonoBehaviour
{
    /// <summary>
    /// Side of the square play area, centred on the world origin.
    /// </summary>
    [SerializeField] private int mSize;
    [SerializeField] private Material mSky;
    [SerializeField] private Color mAmbientColor;
    [SerializeField] private Color mFogColor;
    [SerializeField] private float mFogDensity;
    [SerializeField] private Color mAmbientSkyColor;
    [SerializeField] private Color mAmbientEquatorColor;
    [SerializeField] private Color mAmbientGroundColor;

    public int GetSize() { return mSize; }
    public Material GetSky() { return mSky; }
    public Color GetAmbientColor() { return mAmbientColor; }
    public Color GetFogColor() { return mFogColor; }
    public float GetFogDensity() { return mFogDensity; }
    public Color GetAmbientSkyColor() { return mAmbientSkyColor; }
    public Color GetAmbientEquatorColor() { return mAmbientEquatorColor; }
    public Color GetAmbientGroundColor() { return mAmbientGroundColor; }
}
