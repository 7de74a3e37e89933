/*
 * Drives one carrier-launched warplane through a state machine: an eased takeoff run, following
 * the route to the target, weapon release, following the route back, an eased landing, and on
 * death a physics fall into the water. Update works from mTimer's elapsed time and compares it
 * with durations derived from distances and the constant speed. Reset must run before each flight
 * to set the state, route, anchors and timer. ThrowWeapon settles the hit with a downward raycast
 * at the route's last point. Each transition reports to the indicator singletons, the owner's
 * warplane manager and, where the ship must send data, the network logic.
 */
using UnityEngine;

public class InAirCarrierWarplaneInstance : InAirWarplaneInstance
{
    private enum CarrierWarplaneState
    {
        TakingOff,
        FlyingToTarget,
        FlyingToCarrier,
        Landing,
        Landed,
        Dead,
        FellInWater
    }
    /// <summary>
    /// Units per second, used for the route, takeoff and landing durations, for the forward step in
    /// FollowRouteDirection and for the initial fall velocity.
    /// </summary>
    public const int sSpeed = 160;
    RaycastHit[] mRayCastHits;
    private CarrierWarplaneState mState;
    private GamePlayCarrierWarplaneRoute mRoute;
    private GamePlayGlobalData mGamePlayGlobalData;
    private Transform mTakeoffStart;
    private Transform mTakeoffEnd;
    private Transform mLandingStart;
    private Transform mLandingEnd;
    private float mTimeWhenStartedFlyingToCarrier;
    private float mTimeWhenStartedLanding;
    private float mTakeoffTime;
    private float mLandingTime;
    private int mShipHullColliderLayerMask;
    private int mShipDeckAndTowerColliderLayerMask;
    private int mTerrainColliderLayerMask;

    protected override void Awake()
    {
        base.Awake();
        mGamePlayGlobalData = GamePlayGlobalData.Instance;
        // Holds up to 10 hits for ThrowWeapon's downward raycast; RaycastNonAlloc drops any hits
        // beyond that.
        mRayCastHits = new RaycastHit[10];
        mEngineSound.volume = GameData.Instance.GetSettings().CurrentSFXVolume();
    }

    protected override void Start()
    {
        base.Start();
        // Layer numbers become single-bit masks, which ThrowWeapon ORs together for its raycast.
        mShipHullColliderLayerMask = 1 << LayerMask.NameToLayer("ShipHullCollider");
        mShipDeckAndTowerColliderLayerMask = 1 << LayerMask.NameToLayer("ShipDeckAndTowerCollider");
        mTerrainColliderLayerMask = 1 << LayerMask.NameToLayer("TerrainProjectileCollider");
    }

    protected override void Update()
    {
        base.Update();
        // Engine volume moves 1 unit per second: down while dead, and up toward the SFX setting
        // otherwise. When the volume is above the target it snaps straight to it, because adding
        // delta already passes the target; for example, 0.8 with a target of 0.5 becomes 0.5 in
        // one frame.
        float currentVolume = mEngineSound.volume;
        if(mState == CarrierWarplaneState.Dead)
        {
            if(currentVolume > 0)
            {
                mEngineSound.volume = currentVolume - mGamePlayGlobalData.GetDeltaTime();
            }
        }
        else
        {
            float targetVolume = mGamePlayGlobalData.GetSFXVolume();
            if(currentVolume != targetVolume)
            {
                currentVolume += mGamePlayGlobalData.GetDeltaTime();
                if(currentVolume >= targetVolume)
                {
                    mEngineSound.volume = targetVolume;
                }
                else
                {
                    mEngineSound.volume = currentVolume;
                }
            }
        }
        if(mState == CarrierWarplaneState.TakingOff)
        {
            // The takeoff duration comes from GetTakeOffTime, and the run along the deck eases in
            // with Cubic.In.
            float t = mTimer.TimeElapsed() / mTakeoffTime;
            if(t >= 1)
            {
                mState = CarrierWarplaneState.FlyingToTarget;
                mShadow.gameObject.SetActive(false);
                mRoute.SetTakeoffEndPos(mTakeoffEnd.position);
            }
            else
            {
                transform.rotation = mTakeoffStart.rotation;
                transform.position = Vector3.Lerp(mTakeoffStart.position, mTakeoffEnd.position, Easing.Cubic.In(t));
            }
        }
        else if(mState == CarrierWarplaneState.FlyingToTarget)
        {
            // Outbound time is counted after the takeoff time; for example, takeoff 5 s and route
            // 10 s give t = 0.5 at 10 s elapsed. Only the controlling ship's copy calls
            // ThrowWeapon at t = 1, while other copies keep steering at the route end.
            float t = (mTimer.TimeElapsed() - mTakeoffTime) / GetRouteTotalTime();
            if(t >= 1)
            {
                if(mShip.IsControllingShip())
                {
                    ThrowWeapon();
                }
                else
                {
                    FollowRouteDirection(1f);
                }
            }
            else
            {
                FollowRouteDirection(t);
            }
        }
        else if(mState == CarrierWarplaneState.FlyingToCarrier)
        {
            // The return trip plays the route backward as 1 - t, and the route is refitted to
            // mLandingStart every frame. FollowRouteDirection also flips the heading in this
            // state.
            float t = (mTimer.TimeElapsed() - mTimeWhenStartedFlyingToCarrier) / GetRouteTotalTime();
            if(t >= 1)
            {
                mState = CarrierWarplaneState.Landing;
                // Zeroing the model's local angles clears the pitch and roll left by
                // FollowRouteDirection before the eased landing.
                mPlane.transform.localEulerAngles = Vector3.zero;
                mTimeWhenStartedLanding = mTimer.TimeElapsed();
                mShadow.gameObject.SetActive(true);
            }
            else
            {
                mRoute.UpdateForLanding(mLandingStart);
                FollowRouteDirection(1f - t);
            }
        }
        else if(mState == CarrierWarplaneState.Landing)
        {
            float t = (mTimer.TimeElapsed() - mTimeWhenStartedLanding) / mLandingTime;
            if(t >= 1)
            {
                mState = CarrierWarplaneState.Landed;
                // This returns before mTimer.UpdateTime, as the fell-in-water branch does, and
                // hands the plane to the warplane manager.
                GamePlayCarrierWarplaneIndicators.Instance.OnCarrierWarplaneInstanceLanded(this);
                mShip.GetCarrierWarplanesManager().OnWarplaneLanded(this);
                return;
            }
            else
            {
                transform.rotation = mLandingStart.rotation;
                transform.position = Vector3.Lerp(mLandingStart.position, mLandingEnd.position, Easing.Cubic.Out(t));
            }
        }
        else if(mState == CarrierWarplaneState.Dead)
        {
            // The splash is made only once, at the body's XZ with y 0. The body keeps sinking
            // until y -40, where it is reported as fallen in water.
            if(mRigidBody.position.y < 0 && ! mWaterImpactInstantiated)
            {
                mWaterImpactInstantiated = true;
                GamePlayWaterImpactManager.Instance.InstantiateWaterImpact(Vector3.Scale(mRigidBody.position, new Vector3(1, 0, 1)), 1.3f);
            }
            if(mRigidBody.position.y < -40)
            {
                mState = CarrierWarplaneState.FellInWater;
                mShip.GetCarrierWarplanesManager().OnWarplaneFellInWater(this);
                return;
            }
        }
        else
        {
            // Landed and FellInWater have no branch of their own and also reach this call.
            CSLog.ThrowException("Unknown state:" + mState);
        }
        mTimer.UpdateTime();
    }

    public void Reset(Ship ship, ShipCarrierWarplaneLevel level, GamePlayCarrierWarplaneRoute route, int id, Transform takeoffStart, Transform takeoffEnd, Transform landingStart, Transform landingEnd, int startTime)
    {
        // Every flight starts in TakingOff. The warplane type follows the route's target weapon,
        // and any other weapon goes to CSLog.ThrowException.
        mState = CarrierWarplaneState.TakingOff;
        if(route.GetTargetWeapon() == CarrierWarplaneTargetWeapon.Torpedoes)
        {
            mWarplaneType = InAirWarplaneType.TorpedoBomber;
        }
        else if(route.GetTargetWeapon() == CarrierWarplaneTargetWeapon.Bombs)
        {
            mWarplaneType = InAirWarplaneType.DiveBomber;
        }
        else
        {
            CSLog.ThrowException("Unknown target weapon:" + route.GetTargetWeapon());
        }
        mShip = ship;
        mRoute = route;
        mID = id;
        mTimer.Reset(startTime);
        // HP comes from the ship's CarrierWarplane weapon class at index 0, using its current
        // option and current level.
        var option = mShip.GetShipData().GetWeaponClassOptions(ShipWeaponType.CarrierWarplane, 0);
        var data = (ShipCarrierWarplaneData) option.GetCurrentOption();
        mHP = data.GetLevel(option.GetCurrentLevel()).GetHP();
        mDamageTaken = 0;
        mTakeoffStart = takeoffStart;
        mTakeoffEnd = takeoffEnd;
        mLandingStart = landingStart;
        mLandingEnd = landingEnd;
        mTimeWhenStartedFlyingToCarrier = 0;
        mTimeWhenStartedLanding = 0;
        // Both durations are 2.5 times the straight travel time at sSpeed; for example, a 320-unit
        // run takes 320 / 160 × 2.5 = 5 s.
        mTakeoffTime = GetTakeOffTime(mTakeoffStart.position, mTakeoffEnd.position);
        mLandingTime = GetLandingTime(mLandingStart.position, mLandingEnd.position);
        mShadow.gameObject.SetActive(true);
        mFireTrail.gameObject.SetActive(false);
        mWarplaneExplosionFX.gameObject.SetActive(false);
        mWaterImpactInstantiated = false;
        // Volume starts at 0 so Update fades the engine in. The body stays kinematic until
        // LocalKill hands it to physics.
        mEngineSound.volume = 0;
        mRigidBody.isKinematic = true;
        mRigidBody.useGravity = false;
        // Update runs once right away so the transform matches the current elapsed time before the
        // indicators and the bridge hear of the spawn.
        Update();
        GamePlayCarrierWarplaneIndicators.Instance.OnCarrierWarplaneSpawned(this);
        GamePlayCarrierWarplaneTargetIndicatorsBridge.Instance.OnCarrierWarplaneSpawned(this);
    }

    public GamePlayCarrierWarplaneRoute GetRoute()
    {
        return mRoute;
    }

    /// <summary>
    /// Returns the fraction of the outbound trip, takeoff included; for example, takeoff 2 s, route
    /// 8 s and 5 s elapsed give 0.5. It is 0 in every other state and can pass 1 while a copy waits
    /// at the route end.
    /// </summary>
    public float GetFlyingToTargetRate()
    {
        if(mState != CarrierWarplaneState.TakingOff && mState != CarrierWarplaneState.FlyingToTarget)
        {
            return 0;
        }
        return mTimer.TimeElapsed() / (GetRouteTotalTime() + mTakeoffTime);
    }

    public override int GetSpeed()
    {
        return sSpeed;
    }

    /// <summary>
    /// For any death reason other than Leave the plane is killed. On Leave only planes already
    /// returning or landing are killed, and the others fly on.
    /// </summary>
    public override void OnShipDie(ShipDieReason reason)
    {
        if(reason != ShipDieReason.Leave || mState == CarrierWarplaneState.FlyingToCarrier || mState == CarrierWarplaneState.Landing)
        {
            LocalKill();
        }
    }

    /// <summary>
    /// Only planes in the two route-following states can be hit; takeoff, landing and dead planes
    /// cannot.
    /// </summary>
    public override bool CanBeShoted()
    {
        return mState == CarrierWarplaneState.FlyingToCarrier || mState == CarrierWarplaneState.FlyingToTarget;
    }

    /// <summary>
    /// Planes that are already dead are ignored, so repeated kills send no extra network events or
    /// statistics. The network message goes out only when the owner ship must send data, and
    /// statistics count only when the killer is the local player.
    /// </summary>
    public override void Kill(InAirWarplaneDamagedBy killedBy, Ship killer)
    {
        if(mState == CarrierWarplaneState.Dead || mState == CarrierWarplaneState.FellInWater)
        {
            return;
        }
        if(mShip.MustSendData())
        {
            if(killedBy == InAirWarplaneDamagedBy.ByAntiAircraftGun)
            {
                mShip.GetPhotonShipLogic().OnCarrierWarplaneDieByAntiAircraft(mID, killer);
            }
            else if(killedBy == InAirWarplaneDamagedBy.ByInterceptors)
            {
                mShip.GetPhotonShipLogic().OnCarrierWarplaneDieByInterceptor(mID, killer);
            }
            else
            {
                CSLog.ThrowException("Unknown killed by:" + killedBy);
            }
        }
        if(killer.GetShipGamePlayData().IsLocalPlayer())
        {
            if(killedBy == InAirWarplaneDamagedBy.ByAntiAircraftGun)
            {
                StatisticsAntiAircraftGuns stat = GamePlayStatistics.Instance.GetStatisticsAntiAircraftGuns();
                stat.mKills = (int) stat.mKills + 1;
            }
            else if(killedBy == InAirWarplaneDamagedBy.ByInterceptors)
            {
                StatisticsInterceptors stat = GamePlayStatistics.Instance.GetStatisticsInterceptors();
                stat.mKills = (int) stat.mKills + 1;
            }
            else
            {
                CSLog.ThrowException("Unknown killed by:" + killedBy);
            }
        }
        LocalKill();
    }
    
    public void ThrowWeapon()
    {
        if(mShip.MustSendData())
        {
            mShip.GetPhotonShipLogic().OnCarrierWarplaneThrowWeapon(mID);
        }
        // The aim point is the route's last point. The water-level target sets y to 0, and the
        // torpedo heading is the yaw of the last route segment.
        Vector3 shipTargetPosition = mRoute.GetPoint(mRoute.PointsCount() - 1);
        Vector3 targetPosition = new Vector3(shipTargetPosition.x, 0, shipTargetPosition.z);
        Vector3 flyingDir = mRoute.GetLastSegmentDirection();
        float originRotation = Quaternion.LookRotation(flyingDir).eulerAngles.y;
        int rayCastLayerMask = mTerrainColliderLayerMask | mShipHullColliderLayerMask | mShipDeckAndTowerColliderLayerMask;
        // The ray is cast straight down from y 10000 for 20000 units and ignores triggers. Hits
        // come back unordered, so the loop picks the smallest distance, which is the highest
        // surface under the point.
        int numHits = Physics.RaycastNonAlloc(new Vector3(shipTargetPosition.x, 10000f, shipTargetPosition.z), -Vector3.up, mRayCastHits, 20000f, rayCastLayerMask, QueryTriggerInteraction.Ignore);
        if(numHits > 0)
        {
            int minIndex = 0;
            for(int i = 1; i < numHits; i ++)
            {
                if(mRayCastHits[i].distance < mRayCastHits[minIndex].distance)
                {
                    minIndex = i;
                }
            }
            Vector3 hitPoint = mRayCastHits[minIndex].point;
            // Effects sit 2 units above the hit. A hull collider is checked before a
            // deck-and-tower collider, and any other hit, such as terrain, only gets the
            // explosion.
            Vector3 bombExplosionPos = hitPoint + Vector3.up * 2f;
            ShipHullCollider hullCollider = mRayCastHits[minIndex].transform.GetComponent<ShipHullCollider>();
            if(hullCollider)
            {
                if(mRoute.GetTargetWeapon() == CarrierWarplaneTargetWeapon.Torpedoes)
                {
                    hullCollider.OnWarplaneTorpedoHit(mShip, bombExplosionPos);
                    GamePlayBombHitFXManager.Instance.InstantiateExplosion(bombExplosionPos);
                }
                else if(mRoute.GetTargetWeapon() == CarrierWarplaneTargetWeapon.Bombs)
                {
                    hullCollider.OnWarplaneBombHit(mShip, bombExplosionPos);
                    GamePlayBombHitFXManager.Instance.InstantiateExplosion(bombExplosionPos);
                }
                else
                {
                    CSLog.ThrowException("Unknown target weapon:" + mRoute.GetTargetWeapon());
                }
            }
            else
            {
                ShipDeckAndTowerCollider deckCollider = mRayCastHits[minIndex].transform.GetComponent<ShipDeckAndTowerCollider>();
                if(deckCollider)
                {
                    if(mRoute.GetTargetWeapon() == CarrierWarplaneTargetWeapon.Torpedoes)
                    {
                        deckCollider.OnWarplaneTorpedoHit(mShip, bombExplosionPos);
                        GamePlayBombHitFXManager.Instance.InstantiateExplosion(bombExplosionPos);
                    }
                    else if(mRoute.GetTargetWeapon() == CarrierWarplaneTargetWeapon.Bombs)
                    {
                        deckCollider.OnWarplaneBombHit(mShip, bombExplosionPos);
                        GamePlayBombHitFXManager.Instance.InstantiateExplosion(bombExplosionPos);
                    }
                    else
                    {
                        CSLog.ThrowException("Unknown target weapon:" + mRoute.GetTargetWeapon());
                    }
                }
                else
                {
                    GamePlayBombHitFXManager.Instance.InstantiateExplosion(bombExplosionPos);
                }
            }
        }
        else
        {
            // With no hit the point is open water: a torpedo is spawned underwater along the
            // approach yaw, while a bomb only makes a splash.
            if(mRoute.GetTargetWeapon() == CarrierWarplaneTargetWeapon.Torpedoes)
            {
                GamePlayTorpedoesManager.Instance.SpawnUnderwaterTorpedo(mShip, ShipWeaponType.CarrierWarplane, 0, 0, targetPosition, originRotation, GamePlaySyncronizedTimer.GetTime());
            }
            else if(mRoute.GetTargetWeapon() == CarrierWarplaneTargetWeapon.Bombs)
            {
                GamePlayWaterImpactManager.Instance.InstantiateWaterImpact(targetPosition, 1);
            }
            else
            {
                CSLog.ThrowException("Unknown target weapon:" + mRoute.GetTargetWeapon());
            }
        }
        // The target indicator is removed at release through the mission-complete event.
        GamePlayCarrierWarplaneIndicators.Instance.OnCarrierWarplaneInstanceThrewWeapon(this);
        GamePlayCarrierWarplaneTargetIndicatorsBridge.Instance.OnCarrierWarplaneMissionComplete(this);
        if(mShip.GetShipGamePlayData().IsLocalPlayer())
        {
            if(mWarplaneType == InAirWarplaneType.TorpedoBomber)
            {
                StatisticsTorpedoBombers stat = GamePlayStatistics.Instance.GetStatisticsTorpedoBombers();
                stat.mThrew = (int) stat.mThrew + 1;
            }
            else if(mWarplaneType == InAirWarplaneType.DiveBomber)
            {
                StatisticsDiveBombers stat = GamePlayStatistics.Instance.GetStatisticsDiveBombers();
                stat.mThrew = (int) stat.mThrew + 1;
            }
            else
            {
                CSLog.ThrowException("Invalid warplane type:" + mWarplaneType);
            }
        }
        // If the owner ship has died meanwhile, the plane is killed instead of returning.
        // Otherwise the return timer starts now and the route is rebuilt for landing.
        if(mShip.GetState() == ShipState.Dead)
        {
            LocalKill();
        }
        else
        {
            mState = CarrierWarplaneState.FlyingToCarrier;
            mTimeWhenStartedFlyingToCarrier = mTimer.TimeElapsed();
            mRoute.RemakeForLanding();
        }
    }

    /// <summary>
    /// Moves forward by sSpeed × dt, then closes 2 × dt of the remaining gap to the route point;
    /// for example, at dt 0.02 and 10 units off, the plane moves 0.4 units closer. The heading
    /// slerps toward the route direction at 4 × dt.
    /// </summary>
    private void FollowRouteDirection(float t)
    {
        Vector3 direction = Vector3.zero;
        Vector3 targetPosition = mRoute.GetPointOnRoute(t, out direction);
        Vector3 nextUpdatePosition = transform.position + transform.forward * sSpeed * Time.deltaTime;
        Vector3 toNextUpdatePosition = targetPosition - nextUpdatePosition; 
        transform.position = nextUpdatePosition + toNextUpdatePosition * Time.deltaTime * 2f;
        if(mState == CarrierWarplaneState.FlyingToCarrier)
        {
            direction *= -1f;
        }
        Quaternion prevRotation = transform.rotation;
        Quaternion targetRotation = Quaternion.LookRotation(direction);
        transform.rotation = Quaternion.Slerp(prevRotation, targetRotation, Time.deltaTime * 4f);
        float currentY = targetRotation.eulerAngles.y;
        float prevY = prevRotation.eulerAngles.y;
        float prevWingZ = mPlane.localEulerAngles.z;
        // The roll target is minus the yaw change. Positive changes from 90 up to 270 are clamped:
        // 120 becomes 90 (roll -90), and 200 becomes 270, which LerpAngle treats as a roll of +90.
        float yRotationDifference = currentY - prevY;
        if(yRotationDifference < 270 && yRotationDifference > 180)
        {
            yRotationDifference = 270;
        }
        else if(yRotationDifference > 90 && yRotationDifference <= 180)
        {
            yRotationDifference = 90;
        }
        // Pitch eases toward mInFlightPitch at dt per frame and roll at 10 × dt, while local Y
        // rotation stays at 0.
        mPlane.localEulerAngles = new Vector3(Mathf.LerpAngle(mPlane.localEulerAngles.x, mInFlightPitch, Time.deltaTime), 0,
            Mathf.LerpAngle(prevWingZ, -yRotationDifference, Time.deltaTime * 10f));
    }

    /// <summary>
    /// For example, a 1600-unit route takes 10 s.
    /// </summary>
    public float GetRouteTotalTime()
    {
        return mRoute.GetRouteLength() / (float) sSpeed;
    }

    public static float GetTakeOffTime(Vector3 takeOffStart, Vector3 takeOffEnd)
    {
        return Vector3.Distance(takeOffStart, takeOffEnd) / (float) sSpeed * 2.5f;
    }

    public static float GetLandingTime(Vector3 landingStart, Vector3 landingEnd)
    {
        return Vector3.Distance(landingStart, landingEnd) / (float) sSpeed * 2.5f;
    }

    /// <summary>
    /// Guarded like Kill, so it acts once per flight. The body gets gravity, the plane's forward
    /// speed and a spin of 15 rad/s about its forward axis. The fire trail and explosion effects
    /// only play within 2000 units of the camera.
    /// </summary>
    private void LocalKill()
    {
        if(mState == CarrierWarplaneState.Dead || mState == CarrierWarplaneState.FellInWater)
        {
            return;
        }
        mState = CarrierWarplaneState.Dead;
        mRigidBody.isKinematic = false;
        mRigidBody.useGravity = true;
        mRigidBody.velocity = transform.forward * sSpeed;
        mRigidBody.angularVelocity = transform.forward * 15f;
        if(Vector3.Distance(transform.position, GamePlayGlobalData.Instance.GetWorldCameraPos()) < 2000)
        {
            mFireTrail.gameObject.SetActive(true);
            mWarplaneExplosionFX.Reset();
        }
        GamePlayCarrierWarplaneIndicators.Instance.OnCarrierWarplaneInstanceDie(this);
        GamePlayCarrierWarplaneTargetIndicatorsBridge.Instance.OnCarrierWarplaneDie(this);
        mShip.GetCarrierWarplanesManager().OnWarplaneDie(this);
    }
}
