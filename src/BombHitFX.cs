/*
 * Reusable bomb-hit effect: OnRespwaned reactivates it at a position, restores its lifetime and
 * may play a sound, then Update counts that lifetime down and deactivates it, setting IsDone.
 */
using UnityEngine;

public class BombHitFX : FXBase
{
	[SerializeField] private float			mTimeToLive;
	[SerializeField] private AudioClip[]	mSounds;

	/// <summary>
	/// Lifetime captured in Awake so each respawn can restore it after Update has counted it down.
	/// </summary>
	private float			mStartTimeToLive;
	private bool			mIsDone;
	/// <summary>
	/// Static, so it is shared by every instance and all hits together start at most one sound per
	/// 0.05 seconds.
	/// </summary>
	private static float	mLastSoundTime;


	private void Awake()
	{
		mStartTimeToLive = mTimeToLive;
	}

	void Update()
	{
		mTimeToLive -= Time.deltaTime;
		if (mTimeToLive <= 0f)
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

		

		AudioSource source = GetComponent<AudioSource>();
		source.volume = GameData.Instance.GetSettings().CurrentSFXVolume();
		
		// The sound plays only when the hit is within the source's max distance of the world
		// camera.
		if (Vector3.Distance(pos, GamePlayGlobalData.Instance.GetWorldCameraPos()) < source.maxDistance && Time.time - mLastSoundTime>0.05f)
		{
			mLastSoundTime = Time.time;
			source.clip = mSounds[MyMath.GetRandomInt(0, mSounds.Length - 1)];
			source.pitch = MyMath.GetRandomFloat(0.8f, 1f);
			source.Play();
		}
	}

	public bool IsDone() { return mIsDone; }
	
}
