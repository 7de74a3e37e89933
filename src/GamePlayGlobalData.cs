using UnityEngine;

/// <summary>
/// Per-frame cache of the values many gameplay objects read every frame: the world camera's
/// position and field of view, the time, the frame time and the sound effects volume.
/// </summary>
public class GamePlayGlobalData : MonoBehaviour
{
    private static GamePlayGlobalData sInstance;

    [SerializeField]
    private Camera mWorldCamera;

    private Vector3 mWorldCameraPos;
    private float mWorldCameraFOV;
    private float mTime;
    private float mDeltaTime;
    private float mSFXVolume;

    public static GamePlayGlobalData Instance
    {
        get { return sInstance; }
    }

    void Awake()
    {
        sInstance = this;
        // Filled here as well, so objects created before the first Update read real values.
        CacheFrameValues();
    }

    void Update()
    {
        CacheFrameValues();
    }

    public Camera GetWorldCamera()
    {
        return mWorldCamera;
    }

    public Vector3 GetWorldCameraPos()
    {
        return mWorldCameraPos;
    }

    public float GetWorldCameraFOV()
    {
        return mWorldCameraFOV;
    }

    public float GetTime()
    {
        return mTime;
    }

    public float GetDeltaTime()
    {
        return mDeltaTime;
    }

    public float GetSFXVolume()
    {
        return mSFXVolume;
    }

    private void CacheFrameValues()
    {
        mWorldCameraPos = mWorldCamera.transform.position;
        mWorldCameraFOV = mWorldCamera.fieldOfView;
        mTime = Time.time;
        mDeltaTime = Time.deltaTime;
        mSFXVolume = GameData.Instance.GetSettings().CurrentSFXVolume();
    }
}
