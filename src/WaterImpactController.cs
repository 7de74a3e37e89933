/*
 * Pooled splash with a fixed 4 s life. Each frame it feeds its position and a shrinking UV scale
 * to its material. OnRespwaned resets the clock, reactivates the splash, plays a throttled sound
 * and applies a random size.
 */
using UnityEngine;

public class WaterImpactController : FXBase
{

    [SerializeField]
    private AudioClip[] mSounds;
    [SerializeField]
    private MeshRenderer mMeshRenderer;
    [SerializeField]
    private Transform mParticleSystem;

    private AudioSource mAudioSource;

    private float mTimeElapsed = 0;
    private Vector3 mStartParticleSystemScale;
    private bool mIsDone = false;

    private static float mLastSoundTime = 0;

    private void Awake()
    {
        mAudioSource = GetComponent<AudioSource>();
        mStartParticleSystemScale = mParticleSystem.localScale;
        // The particle child is off on Low graphics, and this is rechecked on every respawn.
        mParticleSystem.gameObject.SetActive(ParticleSystemActive());
    }

    private void Update()
    {
        mTimeElapsed += Time.deltaTime;
        if(mTimeElapsed >= 4f)
        {
            mIsDone = true;
            gameObject.SetActive(false);
        }
        else
        {
            mMeshRenderer.material.SetVector("_Position", transform.position);
            // The eased fraction of the 4 s life, multiplied by 0.8, is subtracted from a UV scale
            // of 1.
            mMeshRenderer.material.SetFloat("_UVScale", 1f - Easing.Quadratic.In(mTimeElapsed / 4f) * 0.8f);
        }
    }

    public void OnRespwaned(Vector3 pos, float scale)
    {
        mIsDone = false;
        mTimeElapsed = 0;
        gameObject.SetActive(true);
        mParticleSystem.gameObject.SetActive(ParticleSystemActive());
        transform.position = pos;

        if (Vector3.Distance(pos, GamePlayGlobalData.Instance.GetWorldCameraPos()) < mAudioSource.maxDistance &&
            Time.time - mLastSoundTime > 0.05f)
        {
            mLastSoundTime = Time.time;
            mAudioSource.pitch = MyMath.GetRandomFloat(0.8f, 1.2f);
            // Volume is refreshed only when a sound actually plays.
            mAudioSource.volume = GameData.Instance.GetSettings().CurrentSFXVolume();
            mAudioSource.clip = mSounds[MyMath.GetRandomInt(0, mSounds.Length - 1)];
            mAudioSource.Play();
        }


        // A random factor of 1.0 to 1.3 on top of the caller's scale: scale 2 with a roll of 1.25
        // gives 2.5 for the root and the particle child, the child's relative to its authored
        // scale.
        float extraScale = MyMath.GetRandomFloat(1.0f, 1.3f);
        extraScale *= scale;
        mParticleSystem.localScale = mStartParticleSystemScale * extraScale;
        transform.localScale = Vector3.one * extraScale;
    }

    public bool IsDone()
    {
        return mIsDone;
    }

    private bool ParticleSystemActive()
    {
        return GameData.Instance.GetSettings().CurrentGraphicsLevel() != GraphicsLevel.Low;
    }
}
