/*
 * Steers a bot ship along path-finder routes to random map spots. Construction sets speed position
 * 3, and after that the ship is only turned. Each ManualUpdate turns toward the next route point,
 * and picks a new destination when the route is empty or its last point becomes current.
 * Non-carriers switch between enemy and own team spots on each pick, starting with the enemy's;
 * carriers pick only their own team's spots.
 */
using UnityEngine;

public class GamePlayBotMovement
{
	private const float	sCurrentPointUpdateInterval = 2f;

    private Ship					mShip;
	private MapPathFinder			mPathFinder;
    private MapPathFinderRoute		mRoute;
	private ShipTeam				mNextTeamPatrolling;
	private float					mNextTargetCheckTime;

	public GamePlayBotMovement(Ship ship, GamePlayBotDifficultyLevel botLevel)
	{
		mShip = ship;
		mPathFinder = MapsManager.Instance.GetCurrentMapInstance().GetMapPathFinder();
        mRoute = new MapPathFinderRoute();
		mShip.SetSpeedPosition(3);
		mNextTeamPatrolling = ShipTeamMethods.GetOther(mShip.GetShipGamePlayData().GetTeam());
		mNextTargetCheckTime = Time.time + MyMath.GetRandomFloat(0f, sCurrentPointUpdateInterval);
	}

	public void ManualUpdate()
	{
        if (mRoute.PointsCount() == 0)
		{
			SelectNextMovingTo();
			return;
        }

        if (Time.time > mNextTargetCheckTime)
		{
            mNextTargetCheckTime += sCurrentPointUpdateInterval;
            // Route progress is recalculated every 2 seconds on a fixed schedule, not every frame.
            mRoute.UpdateCurrentPoint(mShip.transform.position);
        }

        int currentPointID = mRoute.GetCurrentPoint();

            if (currentPointID == mRoute.PointsCount() - 1)
			{
				SelectNextMovingTo();
            return;
			}

        Quaternion toTarget = Quaternion.LookRotation(mRoute.GetPoint(currentPointID + 1) - mShip.transform.position);
        Quaternion currentLook = Quaternion.LookRotation(mShip.transform.forward);
        // Signed yaw difference from the ship's heading to the next route point, in the range -180
        // to 180.
        float angle = Mathf.DeltaAngle(currentLook.eulerAngles.y, toTarget.eulerAngles.y);

        // A 5-degree dead zone stops jitter when roughly on course. For example, heading 90 with
        // the point at 80 gives -10, so turn direction 1.
        if (Mathf.Abs(angle) > 5f)
        {
            if (angle < 0f)
            {
                mShip.SetTurnDirection(1);
            }
            else
            {
                mShip.SetTurnDirection(-1);
            }
        }
        else
        {
            mShip.SetTurnDirection(0);
        }
    }
	
	private void SelectNextMovingTo()
	{
		MapSpots mapSpots = MapsManager.Instance.GetCurrentMapInstance().GetMapSpots();
		// One random index is used for whichever team's spots are chosen.
		int spotID = MyMath.GetRandomInt(0, mapSpots.TeamSpotsCount() - 1);
        Vector3 goTo = Vector3.zero;

		if (mShip.GetShipData().GetShipType() == ShipType.AircraftCarrier)
		{
			goTo = mapSpots.GetSpotByTeam(mShip.GetShipGamePlayData().GetTeam(), spotID).transform.position;
		}
		else
		{
			goTo = mapSpots.GetSpotByTeam(mNextTeamPatrolling, spotID).transform.position;
			mNextTeamPatrolling = ShipTeamMethods.GetOther(mNextTeamPatrolling);
		}

		// The destination is a random point within a 500-unit square around the spot, and the new
		// route is written into mRoute.
		mPathFinder.GetRandomPointInSquare(goTo, 500f, out goTo);
		mPathFinder.GetRoute(mShip.transform.position, goTo, mRoute);
	}
}
