/*
 * Tracks a ship's carrier warplane pool during gameplay: how many planes are on board (available),
 * how many of those are reloaded (ready) and how many are airborne. Start sets the pool size from
 * the ship's specification level plus a flag bonus, and sets the reload time from the current
 * carrier warplane option. Update reloads one plane at a time, only while the battle goes on.
 * StartWarplane moves a ready plane into the air, forwards the launch to the network logic when
 * the ship must send data, and hands it to GamePlayInAirWarplanesManager. A landed plane returns
 * to the pool, but a destroyed one does not.
 */
using UnityEngine;
using ExitGames.Client.Photon;
using CodeStage.AntiCheat.ObscuredTypes;

public class CarrierWarplanesManager : MonoBehaviour
{
	/// <summary>
	/// Minimum gap between launches, shared by every carrier; GetTakeOffProgress measures the time
	/// since mLastPlaneTime against it.
	/// </summary>
	public static ObscuredFloat sTakeOffTime = 1.5f;
	
	[SerializeField] private Transform mTakeoffStart;
	[SerializeField] private Transform mTakeoffEnd;
	[SerializeField] private Transform mLandingStart;
	[SerializeField] private Transform mLandingEnd;
	
	private Ship mShip;
	/// <summary>
	/// Count of planes currently in the air; it rises on launch and falls on landing or death.
	/// </summary>
	private ObscuredInt mInAir;
	/// <summary>
	/// Planes on board; it falls on launch, rises on landing, and never recovers for planes that
	/// die.
	/// </summary>
	private ObscuredInt mAvailable;
	/// <summary>
	/// Reloaded planes among mAvailable; launch decrements both, so mReady stays at or below
	/// mAvailable.
	/// </summary>
	private ObscuredInt mReady;
	private ObscuredFloat mReloadTime;
	private ObscuredFloat mReloadingTimeElapsed;
	private ObscuredInt mCurrentWarplaneID;
	/// <summary>
	/// Local Time.time of the last launch, back-dated by network delay in StartWarplane.
	/// </summary>
	private ObscuredFloat mLastPlaneTime;
	
	private void Awake()
	{
		mShip = GetComponent<Ship>();
		// Outside the gameplay scene the component removes itself.
		if(MySceneManager.ActiveScene() != Scenes.GAME_PLAY_SCENE)
		{
			Destroy(this);
			return;
		}
	}
	
	private void Start () 
	{
		int currentWarplanesCountSpecification = mShip.GetSpecificationsLevel().GetCarrierWarplanesCountSpecificationLevel();
		int warplanesCountFlagAddition = mShip.GetShipData().GetFlagAddition(ShipBuffType.CarrierWarplanesCount, mShip.GetShipCustomizationData().GetFlagName());
		// For example, a specification value of 4 plus a flag addition of 1 gives 5 available
		// planes.
		mAvailable = mShip.GetShipData().GetSpecification(ShipSpecificationType.CarrierWarplanesCount).GetLevel(currentWarplanesCountSpecification).GetValue() + warplanesCountFlagAddition;
		
		ShipWeaponClassOptions carrierWarplaneOptions = mShip.GetShipData().GetWeaponClassOptions(ShipWeaponType.CarrierWarplane, 0);
		// The cast requires the current option to be ShipCarrierWarplaneData; the reload time
		// comes from its current level.
		ShipCarrierWarplaneLevel carrierWarplaneLevel = ((ShipCarrierWarplaneData)carrierWarplaneOptions.GetCurrentOption()).GetLevel(carrierWarplaneOptions.GetCurrentLevel());
		mReloadTime = carrierWarplaneLevel.GetReloadTime();
	}
	
	private void Update()
	{
		if(mReady < mAvailable)
		{
			// Reload progress accumulates only while the battle goes on; otherwise it resets to
			// zero.
			if(GamePlaySceneController.Instance && GamePlayStateMethods.BattleGoesOn(GamePlaySceneController.Instance.GetGamePlayState()))
				mReloadingTimeElapsed += Time.deltaTime;
			else
				mReloadingTimeElapsed = 0f;
			
			// Example: with a reload time of 10 and 10.3 elapsed, one plane becomes ready and 0.3
			// carries over to the next plane, unless the pool is now full, in which case progress
			// resets to 0.
			if(mReloadingTimeElapsed >= mReloadTime)
			{
				++mReady;
				if(mReady == mAvailable)
					mReloadingTimeElapsed = 0f;
				else
					mReloadingTimeElapsed -= mReloadTime;
			}
		}
	}
	
	public bool CanStartPlaneNow()
	{
		// A launch needs at least one ready plane and a fully elapsed takeoff cooldown.
		return 0 < mReady && GetTakeOffProgress() == 1f;
	}

	public int GetNextWarplaneID()
	{
		// Post-increment, so IDs start at 0 and are unique only within this manager.
		int res = mCurrentWarplaneID;
		++mCurrentWarplaneID;
		return res;
	}
	
	public void StartWarplane(GamePlayCarrierWarplaneRoute route, int id, int startTime)
	{	
		if(!mShip)
			return;

		// Available and ready both drop by one, which keeps ready at or below available.
		++mInAir;
		--mAvailable;
		--mReady;
		
		// The route is sent before Randomize is applied to it locally with startTime.
		if (mShip.MustSendData())
			mShip.GetPhotonShipLogic().OnCarrierWarplaneStart(route, id, startTime);
		
		route.Randomize(startTime);

		// Example: Time.time 100, synchronized time 42 and startTime 40 give 98, so a launch
		// received late already shows part of its cooldown as elapsed.
		mLastPlaneTime = Time.time - (GamePlaySyncronizedTimer.GetTime() - startTime);

		GamePlayInAirWarplanesManager.Instance.StartCarrierWarplane(mShip, route, id, mTakeoffStart, mTakeoffEnd, mLandingStart, mLandingEnd, startTime);
		
		// Launch statistics count only for the local player; a target weapon other than torpedoes
		// or bombs is reported through CSLog.ThrowException.
		if(mShip.GetShipGamePlayData().IsLocalPlayer())
		{
			if(route.GetTargetWeapon() == CarrierWarplaneTargetWeapon.Torpedoes)
			{
				StatisticsTorpedoBombers torpedoStats = GamePlayStatistics.Instance.GetStatisticsTorpedoBombers();
				++torpedoStats.mLaunched;
			}
			else if(route.GetTargetWeapon() == CarrierWarplaneTargetWeapon.Bombs)
			{
				StatisticsDiveBombers bombersStats = GamePlayStatistics.Instance.GetStatisticsDiveBombers();
				++bombersStats.mLaunched;
			}
			else
				CSLog.ThrowException("Unknown target:" + (int)route.GetTargetWeapon());
		}
	}
	
	public void KillWarplane(int id, InAirWarplaneDamagedBy killedBy, Ship killer)
	{
		// Scans every in-air plane, keeps those owned by this ship, and casts them to carrier
		// planes to match the id.
		for(int i = 0, max = GamePlayInAirWarplanesManager.Instance.WarplanesCount(); i < max; ++i)
		{
			InAirWarplaneInstance instance = GamePlayInAirWarplanesManager.Instance.GetWarplane(i);
			if(instance.GetOwner() == mShip)
			{
				InAirCarrierWarplaneInstance carrierWarplaneInstance = (InAirCarrierWarplaneInstance)instance;
				if(carrierWarplaneInstance.GetID() == id)
				{
					carrierWarplaneInstance.Kill(killedBy, killer);
					return;
				}
			}
		}

		// An unknown id is reported to analytics and logged as a warning; nothing is thrown.
		AnalyticsManager.Instance.OneParameterEvent("carrier_warplane_not_found_for_kill", "id", id);
		CSLog.LogWarning("Carrier warplane not found for kill:" + id);
	}

	/// <summary>
	/// Uses the same owner-and-id lookup as KillWarplane, but makes the matched plane throw its
	/// weapon.
	/// </summary>
	public void TrowWeapon(int id)
	{		
		for(int i = 0, max = GamePlayInAirWarplanesManager.Instance.WarplanesCount(); i < max; ++i)
		{
			InAirWarplaneInstance instance = GamePlayInAirWarplanesManager.Instance.GetWarplane(i);
			if(instance.GetOwner() == mShip)
			{
				InAirCarrierWarplaneInstance carrierWarplaneInstance = (InAirCarrierWarplaneInstance)instance;
				if(carrierWarplaneInstance.GetID() == id)
				{
					carrierWarplaneInstance.ThrowWeapon();
					return;
				}
			}
		}

		AnalyticsManager.Instance.OneParameterEvent("carrier_warplane_not_found_for_trow", "id", id);
		CSLog.LogWarning("Carrier warplane not found for throw:" + id);
	}
	
	public void OnWarplaneLanded(InAirCarrierWarplaneInstance instance)
	{
		// A landed plane goes back into the available pool but not into the ready count, so it
		// must reload before it can launch again.
		--mInAir;
		++mAvailable;
		GamePlayInAirWarplanesManager.Instance.OnCarrierWarplaneLanded(instance);
	}
	
	public void OnWarplaneDie(InAirCarrierWarplaneInstance instance)
	{
		// Only the in-air count falls, so the plane is permanently lost from the pool.
		--mInAir;
	}
	
	public void OnWarplaneFellInWater(InAirCarrierWarplaneInstance instance)
	{
		GamePlayInAirWarplanesManager.Instance.OnCarrierWarplaneFellInWater(instance);
	}

	public void OnShipDie(ShipDieReason reason)
	{
		GamePlayInAirWarplanesManager.Instance.OnShipDie(mShip, reason);
	}
	
	public Transform GetTakeoffStart()
	{
		return mTakeoffStart;
	}
	
	public Transform GetTakeoffEnd()
	{
		return mTakeoffEnd;
	}
	
	public Transform GetLandingStart()
	{
		return mLandingStart;
	}
	
	public Transform GetLandingEnd()
	{
		return mLandingEnd;
	}
	
	public float GetCurrentWarplaneReloadingProgress()
	{
		// When every plane on board is ready, this reports full progress (1).
		return mReady < mAvailable ? Mathf.Clamp01(mReloadingTimeElapsed / mReloadTime) : 1f;
	}
	
	public float GetCurrentWarplaneReloadingRemained()
	{
		return mReady < mAvailable ? Mathf.Max(mReloadTime - mReloadingTimeElapsed, 0f) : 0f;
	}
	
	public float GetTotalTimeRemained()
	{
		// Example: reload time 10, elapsed 4, available 5, ready 2 gives 6 + (5 - 2 - 1) * 10 =
		// 26.
		return mReady < mAvailable ? Mathf.Max(mReloadTime - mReloadingTimeElapsed, 0f) + ((mAvailable - mReady - 1) * mReloadTime) : 0f;
	}
	
	public int GetInAirCount()
	{
		return mInAir;
	}
	
	public int GetAvailableCount()
	{
		return mAvailable;
	}
	
	public int GetReadyCount()
	{
		return mReady;
	}
	
	public float GetTakeOffTimeRemained()
	{
		// Remaining takeoff cooldown, floored at zero.
		return Mathf.Max(0f, sTakeOffTime - (Time.time - mLastPlaneTime));
	}
	
	public float GetTakeOffProgress()
	{
		return Mathf.Clamp01((Time.time - mLastPlaneTime) / sTakeOffTime);
	}
}
