/*
 * Pooled torpedo hit effect with the same lifetime countdown, done flag and respawn sequence as
 * the projectile hit, but its sound pitch is limited to 0.8 to 1.0.
 */
using UnityEngine;

public class TorpedoHitFX : FXBase
{

    [SerializeField]
    private float mTimeToLive;

    private float mStartTimeToLive;
    private bool mIsDone = false;

    //Audio

    [SerializeField]
    private AudioClip[] mSounds;

    /// <summary>
    /// A static of this class, separate from the projectile hit's, so torpedo sounds are throttled
    /// to one per 0.05 s on their own.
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
            audio.pitch = MyMath.GetRandomFloat(0.8f, 1f);
            audio.Play();
        }
    }

    public bool IsDone()
    {
        return mIsDone;
    }
}
