/*
 * Plays one kind of ship influence effect from a prefab that is spawned under this transform on
 * the first start. While started, it checks every 0.2 seconds how far the camera is. It plays its
 * particle systems when the zoom-adjusted distance is under 3000 and stops them otherwise.
 * StartEffect and StopEffect turn that polling on and off.
 */
using System;
using UnityEngine;

public class ShipInfluenceFXInstantiator : MonoBehaviour
{
    [SerializeField]
    private ShipInfluenceType mInfluenceType = ShipInfluenceType.Fire;
    [SerializeField]
    private GameObject mEffectPrefab;
    private GameObject mCurrentEffect;
    private ParticleSystem[] mCurrentParticles;
    [NonSerialized]
    private bool mInited;
    [NonSerialized]
    private Camera mCamera;
    private static float sCheckTimeInterval = 0.2f;
    /// <summary>
    /// A random initial phase within one interval spreads the checks of many instances across
    /// frames.
    /// </summary>
    private float mCheckTime = MyMath.GetRandomFloat() * sCheckTimeInterval;
    private bool mIsStarted;

    /// <summary>
    /// Uses the gameplay world camera in the gameplay scene and Camera.main elsewhere.
    /// </summary>
    private void Awake()
    {
        if (MySceneManager.ActiveScene() == Scenes.GAME_PLAY_SCENE)
        {
            this.mCamera = GamePlayGlobalData.Instance.GetWorldCamera();
        }
        else
        {
            this.mCamera = Camera.main;
        }
    }

    private void Init()
    {
        if (!this.mInited)
        {
            if (this.mCurrentEffect == null)
            {
                this.mCurrentEffect = UnityEngine.Object.Instantiate<GameObject>(this.mEffectPrefab.gameObject, base.transform.position, base.transform.rotation);
                this.mCurrentEffect.transform.SetParent(base.transform);
            }
            // Collected from this whole hierarchy, so particle systems already under this object
            // are controlled along with the spawned prefab's.
            this.mCurrentParticles = base.transform.GetComponentsInChildren<ParticleSystem>();
            this.mInited = true;
        }
    }

    public ShipInfluenceType GetInfluenceType()
    {
        return this.mInfluenceType;
    }

    private void Update()
    {
        if (this.mInited && this.mIsStarted)
        {
            this.mCheckTime -= Time.deltaTime;
            if (this.mCheckTime < 0f)
            {
                this.mCheckTime += sCheckTimeInterval;
                float cameraDistance = Vector3.Distance(this.mCamera.transform.position, base.transform.position);
                // A narrow field of view counts as closer. At fov 30 a real distance of 4000
                // becomes 2000, which is under the 3000 cutoff, so the particles play.
                cameraDistance *= this.mCamera.fieldOfView / 60f;
                bool isClose = cameraDistance < 3000f;
                if (isClose)
                {
                    foreach (ParticleSystem system in this.mCurrentParticles)
                    {
                        if (!system.isPlaying)
                        {
                            system.Play();
                        }
                    }
                }
                else
                {
                    foreach (ParticleSystem system2 in this.mCurrentParticles)
                    {
                        if (system2.isPlaying)
                        {
                            system2.Stop();
                        }
                    }
                }
            }
        }
    }

    public void StartEffect()
    {
        this.Init();
        // Pulls the countdown back by one interval so the next Update runs the distance check at
        // once instead of waiting.
        this.mCheckTime -= sCheckTimeInterval;
        this.mIsStarted = true;
    }

    public void StopEffect()
    {
        // The array is null before the first StartEffect, since Init fills it.
        if (this.mCurrentParticles != null)
        {
            foreach (ParticleSystem system in this.mCurrentParticles)
            {
                system.Stop();
            }
        }
        this.mIsStarted = false;
    }
}
