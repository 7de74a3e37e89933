/*
 * Runs a bot carrier's warplanes: picks the nearest fighting enemy more than 80 units away, and
 * builds a route for each launch. Targets are re-checked on a fixed schedule set by difficulty. A
 * latch makes launches come in bursts once enough planes are ready. UpdateRoute makes a direct
 * bombing route when the target is under 800 units away. Otherwise it searches for a waypoint and
 * torpedo drop point that torpedoes can reach. If no route is found, the target is dropped until
 * the next check.
 */
using UnityEngine;
using System.Collections.Generic;

public class GamePlayBotAircraftCarrier
{
	/// <summary>
	/// Enemies at or within 80 units are never picked by GetTarget, and UpdateRoute returns false
	/// below 80 units.
	/// </summary>
	private const float	sMinDistanceFromTarget = 80f;

    private Ship						mShip;
	private GamePlayBotDifficultyLevel	mBotLevel;
    private List<Ship>					mEnemies;
	private CarrierWarplanesManager		mCarrierWarplanesManager;
    private GamePlayCarrierWarplaneRoute mRoute;
	private float						mTargetCheckInterval;
	private float						mNextTargetCheckTime;
	private Ship						mTarget;
	/// <summary>
	/// Latch: it is set once enough planes are ready and cleared only when none are ready, so
	/// planes launch in bursts rather than one at a time as each becomes ready.
	/// </summary>
	private bool						mCanStartWarplanes;
	
	public GamePlayBotAircraftCarrier(Ship ship, GamePlayBotDifficultyLevel botLevel)
	{
		mShip = ship;
		mBotLevel = botLevel;
		
		// The enemy list is a snapshot of the other team taken at construction.
		mEnemies = new List<Ship>();
		ShipTeam enemyTeam = ShipTeamMethods.GetOther(mShip.GetShipGamePlayData().GetTeam());
		GamePlayShipsManager shipsManager = GamePlayShipsManager.Instance;
        int enemiesCount = shipsManager.TeamShipsCount(enemyTeam);
        for (int i = 0; i < enemiesCount; ++i)
		{
            mEnemies.Add(shipsManager.GetTeamShip(enemyTeam, i));
		}
		
		mCarrierWarplanesManager = mShip.GetCarrierWarplanesManager();
        mRoute = new GamePlayCarrierWarplaneRoute();
		
		if (mBotLevel == GamePlayBotDifficultyLevel.Dumb)
		{
			mTargetCheckInterval = 6f;
		}
		else if (mBotLevel == GamePlayBotDifficultyLevel.Beginner)
		{
			mTargetCheckInterval = 4f;
		}
		else if (mBotLevel == GamePlayBotDifficultyLevel.Experienced)
		{
			mTargetCheckInterval = 2f;
		}
		else if (mBotLevel == GamePlayBotDifficultyLevel.Pro)
		{
			mTargetCheckInterval = 1f;
		}
		else
		{
			CSLog.ThrowException("Unknown bot level:" + mBotLevel);
		}
		// A random first-check offset in one interval keeps bots created together from
		// re-targeting on the same frame.
		mNextTargetCheckTime = Time.time + MyMath.GetRandomFloat(0f, mTargetCheckInterval);
	}
	
	public void ManualUpdate()
	{
        float currentTime = Time.time;

        if (currentTime > mNextTargetCheckTime)
		{
            // Adding to the scheduled time rather than to currentTime keeps checks on a fixed
            // cadence instead of drifting with frame timing.
            mNextTargetCheckTime += mTargetCheckInterval;
            mTarget = GetTarget();
        }

        if (mTarget == null)
        {
            return;
        }

        // A target that stops fighting is dropped, and reselection waits a full interval from now.
        if (mTarget.GetState() != ShipState.Fighting)
        {
                mTarget = null;
                mNextTargetCheckTime = currentTime + mTargetCheckInterval;
            return;
        }

            int warplanesInAir = mCarrierWarplanesManager.GetInAirCount();
            int total = mCarrierWarplanesManager.GetAvailableCount();
            int ready = mCarrierWarplanesManager.GetReadyCount();

            // The latch sets when ready reaches min(5, total + in air). For example, with 10
            // available and none in the air, the threshold is 5; it then stays set while ready
            // falls to 1, and clears at 0.
            if (ready >= Mathf.Min(5, total + warplanesInAir))
            {
				mCanStartWarplanes = true;
            }
            else if (ready == 0)
            {
                mCanStartWarplanes = false;
            }

            if (!mCanStartWarplanes || !mCarrierWarplanesManager.CanStartPlaneNow())
            {
                return;
            }

            bool startSuccess = UpdateRoute();
            if (startSuccess)
            {
                int planeID = mCarrierWarplanesManager.GetNextWarplaneID();
                // mRoute is cleared and rebuilt for every route, so each launch is handed
                // mRoute.Clone() rather than the shared instance.
                mCarrierWarplanesManager.StartWarplane(mRoute.Clone(), planeID, GamePlaySyncronizedTimer.GetTime());
            }
            else
            {
                // No usable route means the target is abandoned until one interval from now.
                mTarget = null;
                mNextTargetCheckTime = currentTime + mTargetCheckInterval;
            }
		}
	
	/// <summary>
	/// Returns the nearest fighting enemy strictly farther than sMinDistanceFromTarget, or null if
	/// there is none. The strict comparison keeps the earlier of two enemies at equal distance.
	/// </summary>
	private Ship GetTarget()
	{
        Vector3 startPos = mShip.transform.position;
        Ship result = null;
        float bestDistance = 0f;

		for (int i = 0; i < mEnemies.Count; ++i)
		{
            if (mEnemies[i].GetState() != ShipState.Fighting)
			{
                continue;
            }
            float distance = Vector3.Distance(startPos, mEnemies[i].transform.position);
			if (distance <= sMinDistanceFromTarget)
			{
				continue;
			}
            if (result != null && distance >= bestDistance)
            {
                continue;
            }

            result = mEnemies[i];
            bestDistance = distance;
        }
		
        return result;
    }

    /// <summary>
    /// Writes a route into mRoute and returns whether it succeeded. Under 800 units it builds a
    /// bombing run at a lead point. Farther away it builds a torpedo run through one waypoint, or
    /// returns false if no candidate passes the reach checks.
    /// </summary>
    private bool UpdateRoute()
    {
        bool result = false;

        Vector3 shipPos = mShip.transform.position;
        Vector3 targetShipPos = mTarget.transform.position;
        float distanceBetweenShips = Vector3.Distance(shipPos, targetShipPos);

        if (distanceBetweenShips < sMinDistanceFromTarget)
        {
            return false;
        }

        Vector3 planesStartPos = mCarrierWarplanesManager.GetTakeoffEnd().position;

        // Forward speed scaled by the difficulty error, so lower levels misjudge the lead; Pro
        // uses the true speed.
        float targetShipSpeed = mTarget.GetShipPhysics().GetCurrentSpeed().z * GetSpeedError();

        Vector3 targetShipForward = mTarget.transform.forward;
        Vector3 targetShipRight = mTarget.transform.right;

        float shipDirection = mTarget.transform.eulerAngles.y;

        float requiredDirection = Quaternion.LookRotation(targetShipPos - planesStartPos).eulerAngles.y;

        // Its sign chooses which beam of the target the waypoint is placed on, through the
        // right-vector flip below.
        float directionToFlyAround = MyMath.GetLookAngle(shipDirection, requiredDirection);

        float bombingDistance = 800f;
        float planeSpeed = 160f;
        float torpedoThrowDistance = 55f;

        if (distanceBetweenShips < bombingDistance)
        {
            // Lead point for a plane flying at 160 from the end of the takeoff.
            Vector3 targetPos = MyMath.GetPointToAimOnFloor(targetShipPos, targetShipForward,
                                    targetShipSpeed, planesStartPos, planeSpeed);

            mRoute.Clear();
            mRoute.SetTakeoffEndPos(planesStartPos);
            mRoute.SetTargetPos(targetPos);
            mRoute.SetTargetWeapon(CarrierWarplaneTargetWeapon.Bombs);
            result = true;
        }
        else
        {
            if (directionToFlyAround > 0f)
            {
                targetShipRight *= -1f;
            }

            // The skip rule leaves i=0 with j=0, and j=-1 and j=+1 for every other i, so the
            // angles tried are 0, -1, +1, -2, +2 and so on up to ±24 degrees: 49 candidates. The
            // first one that passes wins, so the smallest turns are preferred.
            for (int i = 0; i < 25; ++i)
            {
                for (int j = -1; j <= 1; ++j)
				{
                    if ((i == 0 && j != 0) || (i != 0 && j == 0))
					{
                        continue;
                    }

                    Vector3 toNextTarget = Vector3.zero;
                    if (distanceBetweenShips < bombingDistance)
                    {
                        toNextTarget = (targetShipPos - planesStartPos) * 0.5f;
                    }
                    else
                    {
                        // Vector from the end of the takeoff to a point 800 units out on the
                        // chosen beam of the target.
                        toNextTarget = targetShipPos + targetShipRight * bombingDistance - planesStartPos;
            }

                    float angle = i * j;
                    toNextTarget = Quaternion.Euler(0f, angle, 0f) * toNextTarget;
                    // Rotates the vector about the vertical axis and shortens it by cos(angle); at
                    // 24 degrees it is scaled by about 0.914.
                    toNextTarget *= Mathf.Cos(angle * Mathf.Deg2Rad);

                    // Shifts the candidate along the target's heading by the lead that a plane at
                    // 160 would need.
                    Vector3 waypointPos = MyMath.GetPointToAimOnFloor(planesStartPos + toNextTarget,
                                            targetShipForward, targetShipSpeed, planesStartPos, planeSpeed);

                    float distanceToWaypoint = Vector3.Distance(planesStartPos, waypointPos);

                    // For example, a waypoint 1600 units away gives 10 seconds, and the target is
                    // predicted to travel that long along its heading.
                    float timeToWaypoint = distanceToWaypoint / planeSpeed;

                    Vector3 estimatedFuturePos = targetShipPos + targetShipForward * targetShipSpeed * timeToWaypoint;
                    Vector3 finalAimPoint = MyMath.GetPointToAimOnFloor(estimatedFuturePos, targetShipForward,
                                            targetShipSpeed, waypointPos, torpedoThrowDistance);

                    // Rejects the candidate when TorpedoCanReachPosition fails between the
                    // target's current position and the aim point.
                    if (!GamePlayTorpedoesManager.Instance.TorpedoCanReachPosition(targetShipPos, finalAimPoint))
                    {
                        continue;
                    }

                    // The drop point is 55 units from the waypoint toward the aim point. The route
                    // is accepted only if a torpedo can reach the aim point from there.
                    Vector3 throwStartPos = waypointPos + (finalAimPoint - waypointPos).normalized
                                                        * torpedoThrowDistance;
                    if (GamePlayTorpedoesManager.Instance.TorpedoCanReachPosition(throwStartPos, finalAimPoint))
                    {
                        mRoute.Clear();
                        mRoute.SetTakeoffEndPos(planesStartPos);
                        mRoute.AddWaypoint(waypointPos);
                        mRoute.SetTargetPos(throwStartPos);
                        mRoute.SetTargetWeapon(CarrierWarplaneTargetWeapon.Torpedoes);
                        result = true;
                        return result;
                    }
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Multiplier on the target's speed: Dumb 0.6 to 1.6, Beginner 0.7 to 1.3, Experienced 0.8 to
    /// 1.2, Pro exactly 1.
    /// </summary>
    private float GetSpeedError()
	{
		if (mBotLevel == GamePlayBotDifficultyLevel.Dumb)
		{
			return MyMath.GetRandomFloat(0.6f, 1.6f);
		}
		else if (mBotLevel == GamePlayBotDifficultyLevel.Beginner)
		{
			return MyMath.GetRandomFloat(0.7f, 1.3f);
		}
		else if (mBotLevel == GamePlayBotDifficultyLevel.Experienced)
		{
			return MyMath.GetRandomFloat(0.8f, 1.2f);
		}
		else if (mBotLevel == GamePlayBotDifficultyLevel.Pro)
		{
			return 1f;
		}
		else
		{
			CSLog.ThrowException("Unknown bot level:" + mBotLevel);
		}
		return 0f;
	}
}
