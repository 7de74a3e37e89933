/*
 * Reusable explosion. Reset restores the lifetime, activates the object and plays a throttled
 * random sound judged from its current position, so it must be placed before Reset. Update
 * deactivates it when time runs out and forces its world rotation to identity every frame.
 */
using UnityEngine;

public class WarplaneExplosionFX : FXBase
{

    [SerializeField]
    private float mTimeToLive;
    [SerializeField]
    private AudioClip[] mSounds;

    private float mStartTimeToLive;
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
        }
        // Reset every frame, so a rotating parent does not turn it.
        transform.rotation = Quaternion.identity;
    }

    public void Reset()
    {
        mTimeToLive = mStartTimeToLive;
        gameObject.SetActive(true);
        
        AudioSource audio = GetComponent<AudioSource>();
        audio.volume = GameData.Instance.GetSettings().CurrentSFXVolume();
        if (Vector3.Distance(transform.position, GamePlayGlobalData.Instance.GetWorldCameraPos()) < audio.maxDistance &&
            Time.time - mLastSoundTime > 0.05f)
        {
            mLastSoundTime = Time.time;
            audio.clip = mSounds[MyMath.GetRandomInt(0, mSounds.Length - 1)];
            audio.pitch = MyMath.GetRandomFloat(0.8f, 1.2f);
            audio.Play();
        }
    }
}
