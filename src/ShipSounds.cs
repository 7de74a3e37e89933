/*
 * Drives a ship's audio. Engine volume fades toward the current SFX volume while the ship lives
 * and fades out after death. Engine pitch eases toward a target set by ship size and accelerating
 * power. The flak loop plays while enabled and alive, and collision sounds are rate-limited on
 * both ships involved. Reload and siren sounds go through the 2D sound manager. SFX volume comes
 * from gameplay global data in the gameplay scene, otherwise from the settings.
 */
using UnityEngine;

public class ShipSounds : MonoBehaviour 
{
	[SerializeField]
	private AudioSource mEngineSound;
	[SerializeField]
	private AudioSource mCollisionSound;
	[SerializeField]
	private AudioSource mFlakFireSound;
	[SerializeField]
	private AudioSource mGenericSound;
	[SerializeField]
	private AudioClip[] mGunReloadSounds;
	[SerializeField]
	private AudioClip[] mCollisionSounds;
	[SerializeField]
	private AudioClip[] mFlakFireSounds;
	[SerializeField]
	private AudioClip[] mRicochetSounds;
	[SerializeField]
	private AudioClip mSiren;

	private bool mIsDead;
	private GamePlayGlobalData mGamePlayGlobalData;
	private float mBasePitch;
	private float mTargetPitch;
	private float mPitchIncreaseRate;
	private float mCollisionSoundDenyTime;
	private bool mFlakFire;
	private int mNextGunReloadSound;
	private float mNextGunReloadSoundLength;
	private float mLastGunReloadSoundTime;

	private void Awake ()
	{
		// The engine starts silent; Update raises it by 1 per second up to the SFX volume.
		mEngineSound.volume = 0;

		float sfxVolume = 0;

		if (MySceneManager.ActiveScene() == Scenes.GAME_PLAY_SCENE)
		{
			mGamePlayGlobalData = GamePlayGlobalData.Instance;
			sfxVolume = mGamePlayGlobalData.GetSFXVolume();
		}
		else
		{
			sfxVolume = GameData.Instance.GetSettings().CurrentSFXVolume();
		}

		mCollisionSound.volume = sfxVolume;
		mFlakFireSound.volume = sfxVolume;
		mGenericSound.volume = sfxVolume;

		if (mGunReloadSounds.Length > 0)
		{
			// The next reload clip is picked ahead, so GetReloadSoundLength can report its length
			// before it plays.
			mNextGunReloadSound = MyMath.GetRandomInt(0, mGunReloadSounds.Length - 1);
			mNextGunReloadSoundLength = mGunReloadSounds[mNextGunReloadSound].length;
		}
	}

	private void Update ()
	{
		float deltaTime = Time.deltaTime;
		float engineSoundVolume = mEngineSound.volume;

		if (mIsDead)
		{
			if (engineSoundVolume > 0)
			{
				mEngineSound.volume = engineSoundVolume - deltaTime;
			}
		}
		else
		{
			float sfxVolume = 0;

			if (MySceneManager.ActiveScene() == Scenes.GAME_PLAY_SCENE)
			{
				sfxVolume = mGamePlayGlobalData.GetSFXVolume();
			}
			else
			{
				sfxVolume = GameData.Instance.GetSettings().CurrentSFXVolume();
			}

			// Only rising is gradual: a lower setting is applied at once, because the raised value
			// already passes it and is replaced by the setting.
			if (engineSoundVolume != sfxVolume)
			{
				engineSoundVolume += deltaTime;

				if (engineSoundVolume >= sfxVolume)
				{
					mEngineSound.volume = sfxVolume;
				}
				else
				{
					mEngineSound.volume = engineSoundVolume;
				}
			}
		}

		float engineSoundPitch = mEngineSound.pitch;

		// The step grows by 0.001 per second every frame, so pitch changes faster the longer it
		// moves. On overshoot it lands on the target and the step resets to 0.
		if (engineSoundPitch < mTargetPitch)
		{
			mPitchIncreaseRate += 0.001f * deltaTime;

			float newEngineSoundPitch = engineSoundPitch + mPitchIncreaseRate;

			if (newEngineSoundPitch > mTargetPitch)
			{
				newEngineSoundPitch = mTargetPitch;
				mPitchIncreaseRate = 0;
			}

			mEngineSound.pitch = newEngineSoundPitch;
		}
		else if (engineSoundPitch > mTargetPitch)
		{
			mPitchIncreaseRate -= 0.001f * deltaTime;

			float newEngineSoundPitch = engineSoundPitch + mPitchIncreaseRate;

			if (newEngineSoundPitch < mTargetPitch)
			{
				newEngineSoundPitch = mTargetPitch;
				mPitchIncreaseRate = 0;
			}

			mEngineSound.pitch = newEngineSoundPitch;
		}

		// Collision sounds are allowed only while this timer is below zero.
		if (mCollisionSoundDenyTime >= 0)
		{
			mCollisionSoundDenyTime -= deltaTime;
		}

		bool flakFire = mFlakFire && !mIsDead;

		// Acts only when the playing state differs from the wanted one. If a clip ends while flak
		// is still on, the next frame starts another random clip.
		if (mFlakFireSound.isPlaying != flakFire)
		{
			if (flakFire)
			{
				AudioClip clip = mFlakFireSounds[Random.Range(0, mFlakFireSounds.Length)];

				mFlakFireSound.clip = clip;
				mFlakFireSound.Play();
			}
			else
			{
				mFlakFireSound.Stop();
			}
		}
	}

	public void SetFlakFireEnable (bool fire = true)
	{
		mFlakFire = fire;
	}

	public void InformShipBounds (Bounds bounds)
	{
		// Larger hulls get lower pitch: 10×10×100 gives 7650/10000 + 0.5 = 1.265, clamped to 0.85,
		// and 30×20×200 gives about 0.56. Max hearing distance is twice the hull length along z.
		float magnitude = bounds.size.x * bounds.size.y * bounds.size.z;

		mEngineSound.pitch = mBasePitch = mTargetPitch = Mathf.Clamp((7650.0f / magnitude) + 0.5f, 0.5f, 0.85f);

		mEngineSound.maxDistance = bounds.size.z * 2;
	}

	public void SetAcceleratingPower (float power)
	{
		// Power adds 0.1 pitch per unit in either direction, e.g. power -1 gives base + 0.1.
		mTargetPitch = mBasePitch + (Mathf.Abs(power) * 0.1f);
	}

	public void OnCollision (Collision collision)
	{
		// Needs an expired deny timer, a relative speed above 3 and no collision sound already
		// playing.
		if (mCollisionSoundDenyTime < 0)
		{
			if (collision.relativeVelocity.magnitude > 3.0f)
			{
				if (!mCollisionSound.isPlaying)
				{
					Ship ship = collision.transform.GetComponent<Ship>();

					if (ship)
					{
						// Don't play sound on other ship that he collided
						ship.GetShipSounds().RestrictCollisionSound();
					}

					AudioClip clip = mCollisionSounds[MyMath.GetRandomInt(0, mCollisionSounds.Length - 1)];

					mCollisionSound.clip = clip;
					mCollisionSound.pitch = MyMath.GetRandomFloat(0.8f, 1.1f);
					mCollisionSound.Play();

					// Blocks this ship's collision sounds for 0.1 s.
					RestrictCollisionSound();
				}
			}
		}
	}

	public void OnRicochet ()
	{
		AudioClip clip = mRicochetSounds[MyMath.GetRandomInt(0, mRicochetSounds.Length - 1)];

		PlayGenericSound(clip);
	}

	public void RestrictCollisionSound ()
	{
		mCollisionSoundDenyTime = 0.1f;
	}

	public void OnShipDie ()
	{
		mIsDead = true;
	}

	public void PlaySiren ()
	{
		if (mSiren == null)
		{
			return;
		}

		Sound2DManager.Instance.PlaySFX(mSiren);
	}

	/// <summary>
	/// The weapon type is ignored; this is the length of the clip PlayReloadSound will use next.
	/// </summary>
	public float GetReloadSoundLength (ShipWeaponType weaponType)
	{
		return mNextGunReloadSoundLength;
	}

	public void PlayReloadSound (ShipWeaponType weaponType)
	{
		GamePlayArmedShipWeaponsController weapons = GamePlayArmedShipWeaponsController.Instance;

		if (weapons)
		{
			// When the armed-weapons controller exists, main-gun and torpedo reload sounds play
			// only for the active weapon; other types pass.
			if ((weaponType == ShipWeaponType.MainGun && weapons.GetActiveWeapon() != GamePlayArmedShipActiveWeapon.MainGuns) ||
				(weaponType == ShipWeaponType.Torpedo && weapons.GetActiveWeapon() != GamePlayArmedShipActiveWeapon.Torpedoes))
            {
				return;
			}
		}

		// At most one reload sound every 2 s of Time.time.
		if (mGunReloadSounds.Length == 0 || (Time.time - mLastGunReloadSoundTime) < 2.0f)
		{
			return;
		}

		Sound2DManager.Instance.PlaySFX(mGunReloadSounds[mNextGunReloadSound]);

		mLastGunReloadSoundTime = Time.time;

		// Picks the next clip now, so the reported length matches what will play.
		mNextGunReloadSound = MyMath.GetRandomInt(0, mGunReloadSounds.Length - 1);
		mNextGunReloadSoundLength = mGunReloadSounds[mNextGunReloadSound].length;
	}

	private void PlayGenericSound (AudioClip clip)
	{
		// Reads the settings volume directly, even in the gameplay scene.
		float sfxVolume = GameData.Instance.GetSettings().CurrentSFXVolume();

		// play sound only if volume is not zero
		if (!MyMath.IsZero(sfxVolume, 0.01f))
		{
			mGenericSound.PlayOneShot(clip, sfxVolume);
		}
	}
}
