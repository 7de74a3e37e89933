/*
 * Manages a ship's interceptor supply, in which every launch spot has its own reload timer and a
 * visible plane model. Update advances the timers during battle and resets them otherwise. It then
 * picks up to min(available, spots) spots whose timers passed sReloadTime, preferring the
 * longest-waiting ones, and shows the models of only those spots. StartInterceptor resets the
 * chosen spot's timer, consumes one interceptor, notifies the network logic and
 * GamePlayInAirWarplanesManager, and counts local launches. Nothing in this class raises
 * mAvailable again, so the supply only shrinks.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class InterceptorWarplanesManager : MonoBehaviour
{
	/// <summary>
	/// Fixed reload time applied to every spot of every ship.
	/// </summary>
	private static ObscuredFloat sReloadTime = 5f;
	
	private Ship mShip;
	private ObscuredInt mAvailable;
	private ObscuredInt mInAir;
	private float[] mSpotsTimeElapsed;
	/// <summary>
	/// Scratch copy of the timers; Update overwrites chosen spots with -1 to mark them as shown.
	/// </summary>
	private float[] mSpotsTimeElapsedTmp;
	private GameObject[] mSpotsWarplanes;
	private ObscuredInt mCurrentWarplaneID;
	
	private void Awake()
	{
		mShip = GetComponent<Ship>();
		if(MySceneManager.ActiveScene() != Scenes.GAME_PLAY_SCENE)
		{
			Destroy(this);
			return;
		}
	}
	
	private void Start () 
	{
		int currentInterceptorsCountSpecification = mShip.GetSpecificationsLevel().GetInterceptorsCountSpecificationLevel();
		mAvailable = mShip.GetShipData().GetSpecification(ShipSpecificationType.InterceptorsCount).GetLevel(currentInterceptorsCountSpecification).GetValue();
		
		ShipWeaponClassOptions interceptorOptions = mShip.GetShipData().GetWeaponClassOptions(ShipWeaponType.Interceptor, 0);
		int spotsCount = interceptorOptions.SpotsCount();
		mSpotsTimeElapsed = new float[spotsCount];
		mSpotsTimeElapsedTmp = new float[spotsCount];
		mSpotsWarplanes = new GameObject[spotsCount];
		for(int i = 0; i < spotsCount; ++i)
			mSpotsWarplanes[i] = interceptorOptions.GetSpot(i).GetCurretWeapon().gameObject;
	}
	
	private void Update()
	{		
		float dt = Time.deltaTime;
		
		int spotsCount = mSpotsTimeElapsed.Length;
		
		if(GamePlaySceneController.Instance && GamePlayStateMethods.BattleGoesOn(GamePlaySceneController.Instance.GetGamePlayState()))
		{
			for(int i = 0; i < spotsCount; ++i)
			{
				mSpotsTimeElapsed[i] += dt;
				mSpotsTimeElapsedTmp[i] = mSpotsTimeElapsed[i];
			}
		}
		else
		{
			for(int i = 0; i < spotsCount; ++i)
			{
				mSpotsTimeElapsed[i] = 0f;
				mSpotsTimeElapsedTmp[i] = 0f;
			}
		}
		
		// Example: available 1, three spots with 6, 7 and 2 elapsed and reload 5: the first pass
		// picks spot 1 (7 s) and marks it, then the loop ends, so only spot 1 is shown.
		for(int ready = Mathf.Min((int)mAvailable, spotsCount); ready > 0; --ready)
		{
			int minIndex = -1;
			for(int i = 0; i < spotsCount; ++i)
			{
				if(mSpotsTimeElapsedTmp[i] >= sReloadTime)
				{
					// On equal times the lower index wins because the comparison is strict.
					if(minIndex == -1 || mSpotsTimeElapsedTmp[i] > mSpotsTimeElapsedTmp[minIndex])
						minIndex = i;
				}
			}
			
			// No further spot is reloaded, so fewer models than the available count are shown.
			if(minIndex == -1)
			{
				break;
			}
			
			mSpotsTimeElapsedTmp[minIndex] = -1f;
		}
		
		for(int i = 0; i < spotsCount; ++i)
			mSpotsWarplanes[i].SetActive(mSpotsTimeElapsedTmp[i] < 0f);
	}
	
	public int GetNextWarplaneID()
	{
		int res = mCurrentWarplaneID;
		++mCurrentWarplaneID;
		return res;
	}
	
	public void StartInterceptor(int id, int spotID, int startTime)
	{
		// A zero timer takes this spot out of the selection until it reloads for another 5
		// seconds.
		mSpotsTimeElapsed[spotID] = 0f;
		--mAvailable;
		++mInAir;
		
		if (mShip.MustSendData())
			mShip.GetPhotonShipLogic().OnInterceptorWarplaneStart(id, spotID, startTime);
		
		GamePlayInAirWarplanesManager.Instance.StartInterceptorWarplane(mShip, id, spotID, startTime);
		
		if(mShip.GetShipGamePlayData().IsLocalPlayer())
		{
			StatisticsInterceptors stats = GamePlayStatistics.Instance.GetStatisticsInterceptors();
			++stats.mLaunched;
		}
	}
	
	public void KillWarplane(int id, InAirWarplaneDamagedBy killedBy, Ship killer)
	{
		for(int i = 0, max = GamePlayInAirWarplanesManager.Instance.WarplanesCount(); i < max; ++i)
		{
			InAirWarplaneInstance instance = GamePlayInAirWarplanesManager.Instance.GetWarplane(i);
			if(instance.GetOwner() == mShip)
			{
				// The cast requires every plane owned by this ship in that list to be an
				// interceptor.
				InAirInterceptorWarplaneInstance interceptorInstance = (InAirInterceptorWarplaneInstance)instance;
				if(interceptorInstance.GetID() == id)
				{
					interceptorInstance.Kill(killedBy, killer);
					return;
				}
			}
		}
		
		// An unknown id is reported to analytics and logged, without throwing.
		AnalyticsManager.Instance.OneParameterEvent("interceptor_warplane_not_found_for_kill", "id", id);
		CSLog.LogWarning("Interceptor warplane not found for kill:" + id);
	}
	
	public void OnWarplaneDie(InAirInterceptorWarplaneInstance instance)
	{
		--mInAir;
	}
	
	public void OnWarplaneFellInWater(InAirInterceptorWarplaneInstance instance)
	{
		GamePlayInAirWarplanesManager.Instance.OnInterceptorWarplaneFellInWater(instance);
	}
	
	public void OnShipDie(ShipDieReason reason)
	{
		GamePlayInAirWarplanesManager.Instance.OnShipDie(mShip, reason);
	}
	
	public int GetInterceptorsReady()
	{
		if(0 >= mAvailable)
			return 0;
		else
		{
			int ready = 0;
			for(int i = 0; i < mSpotsTimeElapsed.Length; ++i)
			{
				if(mSpotsTimeElapsed[i] >= sReloadTime)
				{
					++ready;
				}
			}
			// Reloaded spots are counted, capped by the remaining supply.
			return Mathf.Min(ready, mAvailable);
		}
	}
	
	public int GetInAirCount()
	{
		return mInAir;
	}
	
	public int GetInterceptorsLeft()
	{
		return mAvailable;
	}
	
	public float GetMinSpotTimeRemained()
	{
		if(0 >= mAvailable)
			return 0f;
		else
		{
			int bestSpotIndex = GetBestSpotIndex();
			// Time until the spot closest to reloading is ready; 0 once that spot has reloaded or
			// the supply is gone.
			return Mathf.Max(0f, sReloadTime - mSpotsTimeElapsed[bestSpotIndex]);
		}
	}
	
	public float GetMinSpotRate()
	{
		if(0 >= mAvailable)
			return 0f;
		else
		{
			int bestSpotIndex = GetBestSpotIndex();
			// Fraction of the reload done on the spot closest to being ready, capped at 1.
			return Mathf.Min(1f, mSpotsTimeElapsed[bestSpotIndex] / sReloadTime);
		}
	}
	
	public int GetBestSpotIndex()
	{
		int res = 0;
		// Picks the spot with the largest elapsed time; ties keep the earlier index.
		for(int i = 1; i < mSpotsTimeElapsed.Length; ++i)
		{
			if(mSpotsTimeElapsed[i] > mSpotsTimeElapsed[res])
			{
				res = i;
			}
		}
		return res;
	}
}
