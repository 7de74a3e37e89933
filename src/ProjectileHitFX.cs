/*
 * Pooled hit effect: Update counts its lifetime down, then deactivates the object and reports
 * done. OnRespwaned restores the lifetime, reactivates and moves the object, and may play a random
 * clip.
 */
using UnityEngine;

public class ProjectileHitFX : FXBase {

    [SerializeField]
    private float mTimeToLive;

    private float mStartTimeToLive;
    private bool mIsDone = false;

    //Audio

    [SerializeField]
    private AudioClip[] mSounds;

    /// <summary>
    /// Static, so all projectile hits share one throttle: at most one sound per 0.05 s, and only
    /// within the audio source's max distance of the camera.
    /// </summary>
    private static float mLastSoundTime = 0;

    private void Awake()
    {
        mStartTimeToLive = mTimeToLive;
    }

    private void Update()
    {
        mTimeToLive -= Time.deltaTime;
        if (mTimeToLive <= 0)
        {
            gameObject.SetActive(false);
            mIsDone = true;
        }
    }

    public void OnRespwaned(Vector3 pos)
    {
        mIsDone = false;
        mTimeToLive = mStartTimeToLive;
        gameObject.SetActive(true);

        transform.position = pos;
        AudioSource audio = GetComponent<AudioSource>();
        audio.volume = GameData.Instance.GetSettings().CurrentSFXVolume();
        if (Vector3.Distance(pos, GamePlayGlobalData.Instance.GetWorldCameraPos()) < audio.maxDistance &&
            Time.time - mLastSoundTime > 0.05f)
        {
            mLastSoundTime = Time.time;
            audio.clip = mSounds[MyMath.GetRandomInt(0, mSounds.Length - 1)];
            audio.pitch = MyMath.GetRandomFloat(0.8f, 1.2f);
            audio.Play();
        }
    }

    public bool IsDone()
    {
        return mIsDone;
    }
}
