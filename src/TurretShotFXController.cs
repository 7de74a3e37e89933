/*
 * Pooled muzzle effect. Spawn forwards to OnRespwaned, which restores the lifetimes, places and
 * scales the parts, sizes the light and restarts a poolable sonic wave. Update turns the light off
 * when its own timer ends, and deactivates the whole effect and marks it done when the main timer
 * ends.
 */
using UnityEngine;

public class TurretShotFXController : FXBase
{
    /// <summary>
    /// Selects the sonic wave's speed multiplier: 6 for Big, 4 for the others.
    /// </summary>
    private enum TurretShotFXType
    {
        Big, Medium, Small
    }

    [SerializeField]
    private TurretShotFXType mTurretShotFXType;
    [SerializeField]
    private float mTimeToLive;
    [SerializeField]
    private float mLightTimeToLive;
    [SerializeField]
    private Transform[] mTransformsToScale;
    [SerializeField]
    private Light mLight;
    [SerializeField]
    private SonicWaveFX mSonicWaveFX;
    [SerializeField]
    private Transform mWaveOnWater;

    private float mStartTimeToLive;
    private float mStartLightTimeToLive;
    private float mLightStartRange;
    private bool mIsDone = false;

    private void Awake()
    {
        mStartTimeToLive = mTimeToLive;
        // Start values are kept so each respawn restores the inspector timings.
        mStartLightTimeToLive = mLightTimeToLive;
        if (mLight)
        {
            mLight.gameObject.SetActive(LightActive());
            mLightStartRange = mLight.range;
        }
    }

    private void Update()
    {
        float deltaTime = Time.deltaTime;
        if (mLight)
        {
            mLightTimeToLive -= deltaTime;
            // The activeSelf check keeps SetActive from running every frame after expiry.
            if (mLightTimeToLive <= 0 && mLight.gameObject.activeSelf)
            {
                mLight.gameObject.SetActive(false);
            }
        }

        mTimeToLive -= deltaTime;
        if (mTimeToLive <= 0)
        {
            mIsDone = true;
            gameObject.SetActive(false);
        }
    }

    public override void Spawn(Vector3 position, Quaternion rotation, Vector3 scale)
    {
        base.Spawn(position, rotation, scale);
        OnRespwaned(position, rotation, scale);
    }

    public void OnRespwaned(Vector3 position, Quaternion rotation, Vector3 scale)
    {
        mIsDone = false;
        gameObject.SetActive(true);

        mTimeToLive = mStartTimeToLive;
        mLightTimeToLive = mStartLightTimeToLive;
        transform.position = position;
        transform.rotation = rotation;
        for (int i = 0; i < mTransformsToScale.Length; i++)
        {
            mTransformsToScale[i].localScale = scale;
        }

        if (mLight)
        {
            mLight.gameObject.SetActive(LightActive());
            // Only scale.x drives the light range.
            mLight.range = mLightStartRange * scale.x;
        }

        //The idea is, sonic wave should travel 12 unit per 0.035 seconds
        if (mSonicWaveFX)
        {
            // Worked through: Big with scale.x 2 gives 12 units, a lifetime of 12 / 343 ≈ 0.035 s
            // and an inner radius scale of 12.
            float sonicWaveTravellingDistancePerSecond = scale.x;
            if (mTurretShotFXType == TurretShotFXType.Big)
            {
                sonicWaveTravellingDistancePerSecond *= 6f;
            }
            else if (mTurretShotFXType == TurretShotFXType.Medium)
            {
                sonicWaveTravellingDistancePerSecond *= 4f;
            }
            else
            {
                sonicWaveTravellingDistancePerSecond *= 4f;
            }

            mSonicWaveFX.SetPoolable(true);
            // Respawn comes first so the delay and elapsed time reset; the new lifetime and radius
            // then apply.
            mSonicWaveFX.OnRespwaned(position);
            mSonicWaveFX.SetTimeToLive(sonicWaveTravellingDistancePerSecond / 343f);
            mSonicWaveFX.SetInnerRadiusScale(sonicWaveTravellingDistancePerSecond);
            mSonicWaveFX.SetTargetToFace(GamePlayGlobalData.Instance.GetWorldCamera().transform);
        }

        //ExtraFX on water
        if (mWaveOnWater)
        {
            // Keeps X and Z and pins the water wave to height 0.1.
            mWaveOnWater.position = new Vector3(mWaveOnWater.position.x, 0.1f, mWaveOnWater.position.z);
        }
    }

    public bool IsDone()
    {
        return mIsDone;
    }

    private bool LightActive()
    {
        // Low graphics disables the light in Awake and again on each respawn.
        return GameData.Instance.GetSettings().CurrentGraphicsLevel() != GraphicsLevel.Low;
    }
}
