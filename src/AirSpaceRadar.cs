/*
 * Keeps the list of enemy warplanes near the ship and drives its anti-aircraft guns. In a running
 * battle with the ship alive, Update rescans on a staggered half-second schedule, keeping
 * shootable enemy planes within a range set by their type; otherwise it empties the list and
 * returns. A non-empty list turns on flak sound and ticks the turrets, which Init gathers once
 * from the ship's weapons.
 */
using UnityEngine;
using System.Collections.Generic;

public class AirSpaceRadar : MonoBehaviour {

	//=================================
	//Parts
	//=================================

	Ship mShip;


	//=================================
	//Parameters
	//=================================

	//Interval between checkings of enemies
	static readonly float sCheckInterval = 0.5F;

	//==========================
	//Service
	//==========================

	float mNextCheckTime;

	List<InAirWarplaneInstance> mEnemiesInRange;

	List<AntiAircraftTurretController> mAntiAircraftGuns;

	bool mInited;

	void Start()
	{

		mShip = GetComponent<Ship>();

		// A random offset in 0..sCheckInterval means ships started together do not all scan on the
		// same frame.
		mNextCheckTime = Time.time + MyMath.GetRandomFloat(0F, sCheckInterval);
	
		mEnemiesInRange = new List<InAirWarplaneInstance>();
	
	}
	
	void Update()
	{

		//The simplest case
		GamePlaySceneController gamePlayCtrl = GamePlaySceneController.Instance;

		if (!gamePlayCtrl || !gamePlayCtrl.GetGamePlayState().BattleGoesOn())
		{
		
			if (mEnemiesInRange.Count > 0)
			{
			
				mEnemiesInRange.Clear();
			
			}

			return;

		}
	
		if (mShip.GetState() == ShipState.Dead)
		{

			if (mEnemiesInRange.Count > 0)
			{
				
				mEnemiesInRange.Clear();
				
			}
			
			return;

		}


		// Runs only past the battle and alive checks, so mAntiAircraftGuns stays null until the
		// first live battle frame; it is read only after this call.
		Init();

		float time = Time.time;
		
		float result = time - mNextCheckTime;

		if (result >= 0F)
		{
		
			// On time, the schedule advances by exactly one interval (next 10.0 and time 10.1 give
			// 10.5); late by a full interval or more (time 11.2), it restarts from now plus a
			// random offset instead of running catch-up scans.
			if (result >= sCheckInterval)
			{
			
				mNextCheckTime = time + MyMath.GetRandomFloat(0F, sCheckInterval);
			
			}
			else
			{
			
				mNextCheckTime += sCheckInterval;
			
			}

			mEnemiesInRange.Clear();

			ShipTeam team = mShip.GetShipGamePlayData().GetTeam();

			ShipTeam enemyTeam = team.GetOther();


			GamePlayInAirWarplanesManager warplaneManager = GamePlayInAirWarplanesManager.Instance;
			
			Vector3 position = transform.position;

			int enemyCount = warplaneManager.WarplanesCountByTeam(enemyTeam);

			for (int i = 0; i < enemyCount; i++)
			{

				InAirWarplaneInstance warplane = warplaneManager.GetWarplaneByTeam(enemyTeam, i);

				if (warplane.CanBeShoted())
				{
				
					InAirWarplaneType type = warplane.GetWarplaneType();

					float dist;


					// Detection range depends on plane type; an unknown type throws through CSLog.
					if (type == InAirWarplaneType.TorpedoBomber)
					{
					
						dist = 800F;
					
					}
					else if (type == InAirWarplaneType.DiveBomber)
					{
					
						dist = 500F;
					
					}
					else if (type == InAirWarplaneType.Interceptor)
					{
					
						dist = 900F;
					
					}
					else
					{
					
						dist = 0F;

						CSLog.ThrowException("Unknown warplane type:" + type);
					
					}


					// The comparison is strictly less than, so a plane exactly at the range is not
					// added.
					if (Vector3.Distance(warplane.transform.position, position) < dist)
					{
					
						mEnemiesInRange.Add(warplane);
					
					}
				
				}

			
			}
		
		}
	
		//************************
		//Enable sound
		//************************

		bool enableSounds = mEnemiesInRange.Count > 0;


		// Runs every frame, so between scans the sound and turret updates use the list from the
		// last scan.
		mShip.GetShipSounds().SetFlakFireEnable(enableSounds);

		//*************************
		//Check all anti-aircraft guns
		//*************************

		if (enableSounds)
		{
		
			for (int i = 0, count = mAntiAircraftGuns.Count; i < count; i++)
			{
			
				mAntiAircraftGuns[i].ManualUpdate();
			
			}
		
		}
		
	}

	public int EnemiesInRange()
	{
	
		return mEnemiesInRange.Count;
	
	}

	public InAirWarplaneInstance GetEnemyInRange(int index)
	{
	
		// The index must be below EnemiesInRange(); otherwise List throws
		// ArgumentOutOfRangeException.
		return mEnemiesInRange[index];
	
	}

	void Init()
	{
	
		if (mInited)
		{
		
			return;
		
		}

		mInited = true;


		mAntiAircraftGuns = new List<AntiAircraftTurretController>();

		ShipData data = mShip.GetShipData();


		// A turret is kept only if the current weapon in a SecondGun spot has an
		// AntiAircraftTurretController.
		for (int classID = 0, count = data.WeaponClassOptionsCount(ShipWeaponType.SecondGun); classID < count; classID++)
		{
		
			ShipWeaponClassOptions classOptions = data.GetWeaponClassOptions(ShipWeaponType.SecondGun, classID);

			for (int spotID = 0, spotCount = classOptions.SpotsCount(); spotID < spotCount; spotID++)
			{
			
				ShipWeaponSpot spot = classOptions.GetSpot(spotID);

				WeaponInstance weapon = spot.GetCurretWeapon();


				AntiAircraftTurretController turretController = weapon.GetComponent<AntiAircraftTurretController>();

				if (turretController)
				{
				
					mAntiAircraftGuns.Add(turretController);
				
				}

			}
		
		}
	
	}

}
