/*
 * Aims and fires an anti-aircraft turret from an external per-frame ManualUpdate call, and only in
 * the gameplay scene. On a staggered half-second schedule it scans the ship's air-space radar and
 * keeps the shootable, aimable warplane with the lowest current HP. Every frame it leads that
 * target, aims the guns and, once aimed, spawns a bullet through BulletsManager after a random
 * 0.6–0.8 s gap, with about half the shots flagged as hits. Start must have found the turret,
 * spot, ship and radar before the first ManualUpdate.
 */
using UnityEngine;

public class AntiAircraftTurretController : MonoBehaviour 
{
	public const float sFireRate = 0.71f; 

	/// <summary>
	/// Seconds between target scans; Start offsets the first scan by a random part of it, so
	/// turrets created together don't all scan on the same frame.
	/// </summary>
	private static readonly float sCheckInterval = 0.5f;
							   
	// Data
	private TurretInstance mTurretInstance;
	// Objects
	private Ship mShip;
	private ShipWeaponSpot mSpot;
	private ShipWeaponClassOptions mWeaponClassOptions;
	private AirSpaceRadar mAirSpaceRadar;
	private GamePlayGlobalData mGamePlayGlobalData;
	// TimeVariables
	private float mNextCheckTime;
	private float mLastShotTime;
	private InAirWarplaneInstance mCurrentTarget;
	private bool mCurrentTargetExists;
	private float mNextRandomDelay;
	// Utils
	private float mTimeAccumulator;
	private TurretShotFXInstantiator mSfxInstantiator;
	// help variables
	private bool mIsGameplay;

	private void Awake()
	{
		mIsGameplay = MySceneManager.ActiveScene() == Scenes.GAME_PLAY_SCENE;

		if (mIsGameplay)
		{
			mGamePlayGlobalData = GamePlayGlobalData.Instance;
		}
	}

	private void Start()
	{
		mNextCheckTime = Time.time + MyMath.GetRandomFloat(0, sCheckInterval);
		mNextRandomDelay = MyMath.GetRandomFloat(0.6f, 0.8f);

		mTurretInstance = GetComponent<TurretInstance> ();

		mSfxInstantiator = GetComponentInChildren<TurretShotFXInstantiator> ();

		mSpot = mTurretInstance.GetSpot();
		mWeaponClassOptions = mSpot.GetShipWeaponClassOptions ();

		mShip = mWeaponClassOptions.GetShipData ().GetShip ();
		mAirSpaceRadar = mShip.GetAirSpaceRadar();
	}

	public void ManualUpdate()
	{
		if (!mIsGameplay)
		{
			return;
		}

		float time = mGamePlayGlobalData.GetTime();
		float timeDiff = time - mNextCheckTime;

		// A scan is due. If the schedule is a whole interval or more behind, it restarts from now
		// with a new random offset and drops the target without scanning: due at 10.0 but now 10.7
		// gives a next check between 10.7 and 11.2.
		if (timeDiff >= 0)
		{
			if (timeDiff >= sCheckInterval)
			{
				mNextCheckTime = time + MyMath.GetRandomFloat(0, sCheckInterval);
				mCurrentTarget = null;
				mCurrentTargetExists = false;
			}
			else
			{
				// Stepping by exactly one interval keeps a steady cadence: due at 10.0 and run at
				// 10.2 makes the next one due at 10.5.
				mNextCheckTime += sCheckInterval;

				mCurrentTarget = null;
				mCurrentTargetExists = false;

				int targetHP = 0;
				float distance = 0;

				int result = mAirSpaceRadar.EnemiesInRange();

				for (int i = 0; i < result; i++)
				{
					InAirWarplaneInstance inAirWarplaneInstance = mAirSpaceRadar.GetEnemyInRange(i);

					if (inAirWarplaneInstance.CanBeShoted())
					{
						if (mTurretInstance.TestAim(inAirWarplaneInstance.transform.position, out distance))
						{
							int currentHP = inAirWarplaneInstance.GetCurrentHP();

							// The first aimable candidate is always taken; after that only a
							// strictly lower HP replaces it, so ties keep the earlier radar entry.
							if (!mCurrentTargetExists || currentHP < targetHP)
							{
								mCurrentTarget = inAirWarplaneInstance;
								mCurrentTargetExists = true;
								targetHP = currentHP;
							}
						}
					}
				}
			}
		}

		if (mCurrentTargetExists)
		{
			if (mCurrentTarget.CanBeShoted())
			{
				Vector3 turretPosition = mTurretInstance.transform.position;
				Vector3 currentTargetPosition = mCurrentTarget.transform.position;

				float distance = Vector3.Distance(currentTargetPosition, turretPosition);
				int targetSpeed = mCurrentTarget.GetSpeed();
				int projectileSpeed = 1000;
				// Lead: a plane 500 units away means 0.5 s of flight at 1000, so at speed 200 the
				// aim point is 100 units ahead along its forward axis.
				float timeToHit = distance / projectileSpeed;

				Vector3 predictedHit = (currentTargetPosition + (mCurrentTarget.transform.forward * targetSpeed * timeToHit));

				mTurretInstance.AimAntiAircraftGuns (predictedHit);

				if (mTurretInstance.IsAimed())
				{
					if (time - mLastShotTime > mNextRandomDelay)
					{
						mNextRandomDelay = MyMath.GetRandomFloat(0.6f, 0.8f);
						mLastShotTime = time;

						// Misses get their travel distance scaled by 0.8–1.2 and their direction
						// nudged by up to 0.05, then renormalised.
						bool mlgHit = MyMath.GetRandomFloat() < 0.5f;

						Vector3 diff = predictedHit - turretPosition;
						Vector3 aim = diff.normalized;

						if (!mlgHit)
						{
							diff *= MyMath.GetRandomFloat(0.8f, 1.2f);
							aim += Random.onUnitSphere * 0.05f;
							aim.Normalize();
						}

						// The value after the speed is the travel time to the possibly scaled aim
						// point, e.g. 600 units at 1000 gives 0.6.
						BulletsManager.Instance.SpawnTurretBullet(mTurretInstance, mCurrentTarget, mlgHit, mTurretInstance.GetGlobalEndsMidPoint(),
							aim, mTurretInstance.GetTrunkTransform().right, mTurretInstance.GetTrunkTransform().up,
							projectileSpeed, diff.magnitude / projectileSpeed, 1.0f);

						if (mSfxInstantiator != null && mShip.IsLocalShip()){
							mSfxInstantiator.OnShot ();
						}
					}
				}
			}
			else
			{
				// A target that can no longer be shot is dropped, and the turret idles until the
				// next scan.
				mCurrentTarget = null;
				mCurrentTargetExists = false;
			}
		}
	}
}
