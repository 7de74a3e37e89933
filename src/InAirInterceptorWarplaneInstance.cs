/*
 * A defensive fighter launched by a ship. Reset configures it from the launching ship's current
 * interceptor level and registers an indicator for it. Each Update fades the engine sound in or
 * out. While alive, the plane dies after 50 s, or picks the shootable enemy warplane with the
 * lowest HP and flies an attack route around it while firing, or else patrols above a point on the
 * water. Kill reports the loss over the network and to statistics. LocalKill then hands the plane
 * to physics until it sinks below -40 and is reported as fallen in water.
 */
using UnityEngine;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

public class InAirInterceptorWarplaneInstance : InAirWarplaneInstance
{

    /// <summary>
    /// Patrolling and Attacking are re-chosen every frame. LocalKill sets Dead, and falling below
    /// -40 sets the final FellInWater state.
    /// </summary>
    enum InterceptorWarplaneState
    {
        Patrolling,

        Attacking,

        Dead,

        FellInWater,
    }

    #region Constants

    public const float sFireRate = 5.0f;



    private const float sPatrollingRadius = 150.0f;

    private const float sAttackingRadius = 100.0f;

    /// <summary>
    /// Seconds of lifetime, measured by mTimer from the start time given to Reset.
    /// </summary>
    private const float sTimeToLive = 50.0f;

    #endregion

    #region Private Members

    private InterceptorWarplaneState mState;

    private ObscuredInt mSpeed;

    private ObscuredInt mDamage;

    private InAirInterceptorRoute mPatrollingRuoute = new InAirInterceptorRoute();

    private InAirInterceptorRoute mAttackingRoute = new InAirInterceptorRoute();

    /// <summary>
    /// Height of the patrol route, set from a seeded random value in Reset.
    /// </summary>
    private float mAltitude;

    private float mLastShotTime;

    /// <summary>
    /// Delay before the next shot: 0.4 to 0.6 s for the first shot after Reset, then 0.1 s between
    /// shots.
    /// </summary>
    private float mNextRandomDelay;

    /// <summary>
    /// Set by OnShipDie. From then on targets come from a global scan instead of the ship's radar,
    /// and the patrol centre stops following the ship.
    /// </summary>
    private bool mShipIsDead;

    /// <summary>
    /// Patrol centre on the water plane. While the ship lives, it follows the ship on each patrol
    /// frame. Otherwise it holds the ground point under the last target.
    /// </summary>
    private Vector3 mLastRoutePos;

    #endregion

    #region Monobehaviour callbacks

    protected override void Awake()
    {
        base.Awake();

        // Reset later sets the volume to 0 so the engine fades in.
        mEngineSound.volume = GameData.Instance.GetSettings().CurrentSFXVolume();
    }

    protected override void Update()
    {
        base.Update();

        if(mState == InterceptorWarplaneState.Dead)
        {
            // Volume changes by 1 per second and is clamped to 0 through the current SFX volume.
            // For example, at an SFX volume of 0.8 the sound is fully up after 0.8 s.
            mEngineSound.volume -= Time.deltaTime;
        }
        else
        {
            mEngineSound.volume += Time.deltaTime;
        }

        mEngineSound.volume = Mathf.Clamp(mEngineSound.volume, 0.0f, GameData.Instance.GetSettings().CurrentSFXVolume());

        if (mState == InterceptorWarplaneState.Dead)
        {
            // The splash is spawned once, at the moment the plane first drops below the water
            // level.
            if (mRigidBody.position.y < 0.0f)
            {
                if (mWaterImpactInstantiated == false)
                {
                    mWaterImpactInstantiated = true;

                    Vector3 pos = mRigidBody.position;

                    pos.y = 0.0f;

                    GamePlayWaterImpactManager.Instance.InstantiateWaterImpact(pos, 1.3f);
                }
            }

            // Returning here skips mTimer.UpdateTime, so a fallen plane's timer stops.
            if (mRigidBody.position.y < -40.0f)
            {
                mState = InterceptorWarplaneState.FellInWater;

                mShip.GetInterceptorWarplanesManager().OnWarplaneFellInWater(this);

                return;
            }
        }
        else
        {
            // Expiry calls LocalKill directly, so no network message or statistics are sent.
            if (mTimer.TimeElapsed() > sTimeToLive)
            {
                LocalKill();
            }
            else
            {
                InAirWarplaneInstance target = null;

                if (mShipIsDead == true)
                {
                    GamePlayInAirWarplanesManager manager = GamePlayInAirWarplanesManager.Instance;

                    ShipTeam enemyTeam = mShip.GetShipGamePlayData().GetTeam().GetOther();

                    Vector3 pos = transform.position;

                    // minHP starts at 0, but the target == null test accepts the first candidate
                    // regardless.
                    int minHP = 0;

                    // find an enemy

                    for (int i = 0; i < manager.WarplanesCountByTeam(enemyTeam); ++i)
                    {
                        InAirWarplaneInstance instance = manager.GetWarplaneByTeam(enemyTeam, i);

                        if (instance.CanBeShoted() == true)
                        {
                            InAirWarplaneType type = instance.GetWarplaneType();

                            float detectionRadius = 0.0f;

                            // The detection radius depends on the enemy type. Any other type
                            // throws.
                            if (type == InAirWarplaneType.TorpedoBomber)
                            {
                                detectionRadius = 800.0f;
                            }
                            else if (type == InAirWarplaneType.DiveBomber)
                            {
                                detectionRadius = 500.0f;
                            }
                            else if (type == InAirWarplaneType.Interceptor)
                            {
                                detectionRadius = 900.0f;
                            }
                            else
                            {
                                CSLog.ThrowException("Unknown warplane type:" + type);
                            }

                            if (Vector3.Distance(pos, instance.transform.position) < detectionRadius)
                            {
                                int hp = instance.GetCurrentHP();

                                // The lowest HP wins, and on a tie the earlier plane in the list
                                // is kept.
                                if (target == null || hp < minHP)
                                {
                                    target = instance;

                                    minHP = hp;
                                }
                            }
                        }
                    }


                }
                else
                {
                    AirSpaceRadar radar = mShip.GetAirSpaceRadar();

                    int minHP = 0;

                    // While the ship lives, candidates come from its radar with no distance check
                    // here.
                    for (int i = 0, n = radar.EnemiesInRange(); i < n; ++i)
                    {
                        InAirWarplaneInstance instance = radar.GetEnemyInRange(i);

                        if (instance.CanBeShoted() == true)
                        {
                            int hp = instance.GetCurrentHP();

                            if (target == null || hp < minHP)
                            {
                                target = instance;

                                minHP = hp;
                            }
                        }
                    }
                }

                if (target != null)
                {
                    mState = InterceptorWarplaneState.Attacking;

                    Vector3 targetPos = target.transform.position;

                    // The attack route is centred at least 30 units up, with a radius of 100.
                    targetPos.y = Mathf.Max(30.0f, targetPos.y);

                    // Remembered so that after the ship dies, patrolling continues around the last
                    // target's ground point.
                    mLastRoutePos = new Vector3(targetPos.x, 0.0f, targetPos.z);

                    mAttackingRoute.UpdateRoute(targetPos, sAttackingRadius);

                    FollowRoute();

                    if (Time.time - mLastShotTime > mNextRandomDelay)
                    {
                        mNextRandomDelay = 0.1f;

                        mLastShotTime = Time.time;

                        float desiredSpeed = 1000.0f;

                        Vector3 pos = this.transform.position;

                        Vector3 targetShotPos = target.transform.position;

                        float initialDistance = Vector3.Distance(targetShotPos, pos);

                        // Leads the target along its forward direction for the time a bullet needs
                        // at 1000 units/s. For example, 500 units away gives 0.5 s, so a target at
                        // speed 200 is aimed 100 units ahead.
                        Vector3 destination = targetShotPos + target.transform.forward * (float)target.GetSpeed() * (initialDistance / desiredSpeed);

                        Vector3 direction = destination - pos;

                        Vector3 originalDirection = direction.normalized;

                        // About half the shots are aimed exactly. The rest have their length
                        // scaled by 0.8 to 1.2 and their direction jittered by up to 0.06, then
                        // normalized again.
                        bool isCalculated = (MyMath.GetRandomFloat() < 0.5f);

                        if (isCalculated == false)
                        {
                            direction *= MyMath.GetRandomFloat(0.8f, 1.2f);

                            originalDirection += UnityEngine.Random.onUnitSphere * 0.06f;

                            originalDirection.Normalize();
                        }

                        // Two axes perpendicular to the shot direction, passed to the bullets
                        // manager together with that direction.
                        Vector3 perp = MyMath.GetPerpendicular(originalDirection);

                        Vector3 perp2 = Vector3.Cross(originalDirection, perp).normalized;

                        // Flight time is the aim distance divided by 1000, for example 500 units
                        // gives 0.5 s.
                        BulletsManager.Instance.SpawnInterceptorWarplaneBullet(this, target, isCalculated, pos, originalDirection, perp, perp2, desiredSpeed, direction.magnitude / desiredSpeed, 0.7f); 
                    }
                }
                else
                {
                    mState = InterceptorWarplaneState.Patrolling;

                    if (mShipIsDead == false)
                    {
                        mLastRoutePos = mShip.transform.position;

                        mLastRoutePos.y = 0.0f;
                    }

                    // The patrol route circles the centre at mAltitude with radius 150.
                    mPatrollingRuoute.UpdateRoute(mLastRoutePos + new Vector3(0.0f, mAltitude, 0.0f), sPatrollingRadius);

                    FollowRoute();
                }
            }
        }

        // The timer advances after this frame's logic, so routes here used the elapsed time from
        // before the update.
        mTimer.UpdateTime();
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// The plane is kinematic from here until LocalKill, moved by its transform. startTime both
    /// starts the timer and seeds the altitude, so equal start times give equal altitudes from 60
    /// to 99.
    /// </summary>
    public void Reset(Ship ship, int id, int spotId, int startTime)
    {
        mState = InterceptorWarplaneState.Patrolling;

        mWarplaneType = InAirWarplaneType.Interceptor;

        mShip = ship;

        mID = id;

        mTimer.Reset(startTime);

        ShipWeaponClassOptions options = mShip.GetShipData().GetWeaponClassOptions(ShipWeaponType.Interceptor, 0);

        ShipInterceptorData data = (ShipInterceptorData)options.GetCurrentOption();

        ShipInterceptorLevel level = data.GetLevel(options.GetCurrentLevel());

        mHP = level.GetHP();

        mSpeed = level.GetSpeed();

        mDamage = level.GetDamage();

        mDamageTaken = 0.0f;

        mFireTrail.gameObject.SetActive(false);

        mWarplaneExplosionFX.gameObject.SetActive(false);

        mWaterImpactInstantiated = false;

        mEngineSound.volume = 0.0f;

        mRigidBody.isKinematic = true;

        mRigidBody.useGravity = false;

        mPatrollingRuoute.Reset(id);

        mAttackingRoute.Reset(id);

        System.Random random = new System.Random(startTime);

        mAltitude = random.Next(60, 100);

        mNextRandomDelay = MyMath.GetRandomFloat(0.4f, 0.6f);

        mLastRoutePos = Vector3.zero;

        mShipIsDead = false;

        // Running Update once places the plane on its route before the indicator is bound to it.
        Update();

        GamePlayInterceptorWarplaneIndicators.Instance.OnInterceptorWarplaneSpawned(this);
    }

    public int GetDamage()
    {
        return mDamage;
    }

    /// <summary>
    /// Returns 1 at spawn and 0 at 50 s, for example 20 s elapsed gives 0.6.
    /// </summary>
    public float GetTimeToLiveRate()
    {
        return 1.0f - Mathf.Clamp01(mTimer.TimeElapsed() / sTimeToLive);
    }

    public override int GetSpeed()
    {
        return mSpeed;
    }
     
    /// <summary>
    /// A ship death only changes targeting and the patrol centre. Only the Leave reason kills the
    /// plane immediately.
    /// </summary>
    public override void OnShipDie(ShipDieReason reason)
    {
        mShipIsDead = true;

        if(reason == ShipDieReason.Leave)
        {
            LocalKill();
        }
    }
     
    /// <summary>
    /// Dead and fallen planes can no longer be targeted.
    /// </summary>
    public override bool CanBeShoted()
    {
        return (mState == InterceptorWarplaneState.Attacking || mState == InterceptorWarplaneState.Patrolling);
    }

    /// <summary>
    /// Repeated kills are ignored. The network message is sent only when the owning ship must send
    /// data, and statistics are counted only for a local-player killer. killer is dereferenced, so
    /// it must be non-null.
    /// </summary>
    public override void Kill(InAirWarplaneDamagedBy killedBy, Ship killer)
    {
        if(mState == InterceptorWarplaneState.Dead || mState == InterceptorWarplaneState.FellInWater)
        {
            return;
        }

        if (mShip.MustSendData() == true)
        {
            if(killedBy == InAirWarplaneDamagedBy.ByAntiAircraftGun)
            {
                mShip.GetPhotonShipLogic().OnInterceptorWarplaneDieByAntiAircraft(mID, killer);
            }
            else if (killedBy == InAirWarplaneDamagedBy.ByInterceptors)
            {
                mShip.GetPhotonShipLogic().OnInterceptorWarplaneDieByInterceptor(mID, killer);
            }
            else
            {
                CSLog.ThrowException("Unknown killed by:" + killedBy);
            }
        }

        if(killer.GetShipGamePlayData().IsLocalPlayer() == true)
        {
            if (killedBy == InAirWarplaneDamagedBy.ByAntiAircraftGun)
            {
                StatisticsAntiAircraftGuns stats = GamePlayStatistics.Instance.GetStatisticsAntiAircraftGuns();

                stats.mKills = stats.mKills + 1;
            }
            else if (killedBy == InAirWarplaneDamagedBy.ByInterceptors)
            {
                StatisticsInterceptors stats = GamePlayStatistics.Instance.GetStatisticsInterceptors();

                stats.mKills = stats.mKills + 1;
            }
            else
            {
                CSLog.ThrowException("Unknown killed by:" + killedBy);
            }
        }

        LocalKill();
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Moves forward at the plane's speed, then slerps the rotation toward the route point at a
    /// rate of 4 × deltaTime. Because it moves before turning, the plane flies smooth curves
    /// instead of snapping onto the route.
    /// </summary>
    private void FollowRoute()
    {
        InAirInterceptorRoute route = null;

        if (mState == InterceptorWarplaneState.Patrolling)
        {
            route = mPatrollingRuoute;
        }
        else if (mState == InterceptorWarplaneState.Attacking)
        {
            route = mAttackingRoute;
        }
        else
        {
            CSLog.ThrowException("Unknown state:" + mState);
        }

        int speed = mSpeed;

        Vector3 targetPos = route.GetPointOnRoute(mTimer.TimeElapsed(), speed);

        Vector3 oldPos = transform.position;

        Vector3 pos = oldPos + transform.forward * speed * Time.deltaTime;

        transform.position = pos;

        Quaternion oldRot = transform.rotation;

        Quaternion newRot = Quaternion.LookRotation(targetPos - pos);

        transform.rotation = Quaternion.Slerp(oldRot, newRot, Time.deltaTime * 4.0f);

        float newRotY = newRot.eulerAngles.y;

        float oldRotY = oldRot.eulerAngles.y;

        float oldPlaneRotZ = mPlane.localEulerAngles.z; ;

        // The yaw difference can lie anywhere from -360 to 360. Values in (90, 180] are limited to
        // 90 and values in (180, 270) to 270. For example, a difference of 120 becomes 90, giving
        // a roll target of -90.
        float planeAngle = newRotY - oldRotY;

        if(planeAngle < 270.0f && planeAngle > 180.0f)
        {
            planeAngle = 270.0f;
        }
        else if (planeAngle > 90.0f && planeAngle <= 180.0f)
        {
            planeAngle = 90.0f;
        }

        // Pitch eases toward mInFlightPitch, while roll eases toward -planeAngle ten times faster.
        mPlane.localEulerAngles = new Vector3(Mathf.LerpAngle(mPlane.localEulerAngles.x, mInFlightPitch, Time.deltaTime), 0.0f, Mathf.LerpAngle(oldPlaneRotZ, -planeAngle, Time.deltaTime * 10.0f));
    }

    /// <summary>
    /// Runs only once per life. It hands the plane to physics with its current forward velocity and
    /// a spin about its forward axis.
    /// </summary>
    private void LocalKill()
    {
        if(mState == InterceptorWarplaneState.Dead || mState == InterceptorWarplaneState.FellInWater)
        {
            return;
        }

        mState = InterceptorWarplaneState.Dead;

        mRigidBody.isKinematic = false;

        mRigidBody.useGravity = true;

        mRigidBody.velocity = transform.forward * mSpeed;

        mRigidBody.angularVelocity = transform.forward * 15.0f;

        // The fire trail and explosion play only within 2000 units of the world camera.
        if(Vector3.Distance(transform.position, GamePlayGlobalData.Instance.GetWorldCameraPos()) < 2000.0f)
        {
            mFireTrail.gameObject.SetActive(true);

            mWarplaneExplosionFX.Reset();
        }

        GamePlayInterceptorWarplaneIndicators.Instance.OnInterceptorWarplaneInstanceDie(this);
        
        mShip.GetInterceptorWarplanesManager().OnWarplaneDie(this);
    }

    #endregion

}
