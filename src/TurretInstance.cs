/*
 * Drives a ship turret built from a yawing platform ("Mesh") and a pitching barrel ("Trunk"), with
 * barrel end points read from an "Ends" child. Awake reads that hierarchy. Start builds a
 * level-of-detail controller in the game play scene and loads the yaw limits, and the first Update
 * caches the ship and the scene controller. The aim methods step the platform's yaw toward a world
 * point at a fixed rate, clamp it to the limits and record whether the turret is aimed; anti-ship
 * aiming also eases the barrel pitch toward a ballistic angle. AntiShipShot spawns projectiles,
 * plays effects and restarts the reload timer that CanShotNow, the reload sound and the progress
 * queries read.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System.Linq;
using UnityEngine;

public class TurretInstance : WeaponInstance {

    [SerializeField]
    private Material mDestroyedMaterial;

    [SerializeField]
    private float mVolumeMultiplier = 1;

    /// <summary>
    /// When false, reload progress reads 0 and the remaining time reads the full reload time, so
    /// CanShotNow stays false.
    /// </summary>
    private bool mReloadingActive = true;



    private ShipMainGunLevel mMainGunLevel;
    private ShipSecondGunLevel mSecondGunLevel;
    private AudioSource mShotAudioSource;
    private AntiShipTurretController mAntiShipTurretController;
    private TurretProjectileData mTurretProjectileData;
    private TurretShotFXInstantiator mTurretShotFXInstantiator;
    private ShipWeaponInstanceLODController mLODConstroller;


    private Transform mPlatform;
    private Transform mTrunk;
    private MeshRenderer mPlatformMeshRenderer;
    private MeshRenderer mTrunkMeshRenderer;


    private Ship mCachedShip;
    private ShipWeaponClassOptions mCachedWeaponClassOptions;
    private GamePlaySceneController mGamePlayControllerInstance;

    private bool mIsGamePlay;
    private bool mIsLocalShip;
    /// <summary>
    /// Average of the barrel end positions in trunk-local space; GetGlobalEndsMidPoint converts it
    /// to world space.
    /// </summary>
    private Vector3 mEndsMidPoint;
    private Vector3[] mEnds;
    /// <summary>
    /// Allowed platform yaw range in degrees, in the -180..180 form the aim methods use; loaded by
    /// ReadConstraints.
    /// </summary>
    private float mMinY;
    private float mMaxY;
    /// <summary>
    /// When set, Update repeats AimAntiShipGuns at mLastAimingWorldPoint every frame.
    /// </summary>
    private bool mAutoAim;
    private Vector3 mLastAimingWorldPoint;
    /// <summary>
    /// Signed degrees still left between the clamped platform yaw and the target yaw after the last
    /// aim step.
    /// </summary>
    private float mLastOffsetFromTarget;
    private bool mHitExtremes;
    private bool mIsAimed;
    /// <summary>
    /// Time.time at which the current reload began. Shots, ResetReloadTime and any frame outside an
    /// ongoing battle reset it.
    /// </summary>
    private float mReloadingStartTime;
    private bool mReloadSoundTriggered;
    private bool mCached;
    private bool mHasLODController;
    private bool mMainGunsDamageCached;
    private int mMainGunsDamage;


    /// <summary>
    /// Sweep direction for TestConstraints, either 1 or -1.
    /// </summary>
    private int mConstraintsTestDirection = 1;

    protected override void Awake() {

        // Lookups run here without checks, so the "Mesh", "Trunk" and "Ends" children must exist.
        // The shot volume is set once from the SFX setting.
        mShotAudioSource = transform.GetComponent<AudioSource>();
        if (mShotAudioSource) {
            mShotAudioSource.volume = GameData.Instance.GetSettings().CurrentSFXVolume();
        }
        mAntiShipTurretController = transform.GetComponent<AntiShipTurretController>();
        mTurretProjectileData = transform.GetComponent<TurretProjectileData>();
        mPlatform = transform.Find("Mesh");
        mTrunk = mPlatform.Find("Trunk");
        mPlatformMeshRenderer = mPlatform.GetComponent<MeshRenderer>();
        mTrunkMeshRenderer = mTrunk.GetComponent<MeshRenderer>();

        Transform ends = mTrunk.Find("Ends");
        mEnds = new Vector3[ends.childCount];
        mEndsMidPoint = Vector3.zero;
        // Each barrel end's local position is copied before the Ends object is destroyed, so later
        // code uses only these stored values. Example: ends at (-0.5, 0, 2) and (0.5, 0, 2)
        // average to (0, 0, 2).
        for (int i = 0; i < mEnds.Length; ++i) {
            mEnds[i] = ends.GetChild(i).localPosition;
            mEndsMidPoint += mEnds[i];
        }
        mEndsMidPoint /= mEnds.Length;
        Destroy(ends.gameObject);

        Transform shotFXInstantiatorTransform = mTrunk.Find("TurretShotFXInstantiator");
        if (shotFXInstantiatorTransform) {
            mTurretShotFXInstantiator = shotFXInstantiatorTransform.GetComponent<TurretShotFXInstantiator>();
            mTurretShotFXInstantiator.Test(GetName());
        }
    }

    protected override void Start() {
        if (MySceneManager.ActiveScene() == Scenes.GAME_PLAY_SCENE) {
            // Volume is the sum of the platform's and trunk's mesh bounds, each scaled by the
            // turret's local scale, times mVolumeMultiplier. A 2 x 1 x 2 platform and a 0.5 x 0.5
            // x 4 trunk at scale 1 give 4 + 1 = 5. Outside the game play scene no LOD controller
            // is made.
            Vector3 platformSize = Vector3.Scale(mPlatform.GetComponent<MeshFilter>().mesh.bounds.size, transform.localScale);
            Vector3 trunkSize = Vector3.Scale(mTrunk.GetComponent<MeshFilter>().mesh.bounds.size, transform.localScale);
            float volume = platformSize.x * platformSize.y * platformSize.z + trunkSize.x * trunkSize.y * trunkSize.z;
            volume *= mVolumeMultiplier;

            MeshRenderer[] renderers = new MeshRenderer[] { mPlatform.GetComponent<MeshRenderer>(), mTrunk.GetComponent<MeshRenderer>() };
            mLODConstroller = new ShipWeaponInstanceLODController(transform, renderers, volume);
            mHasLODController = true;
        }

        // This needs the spot. The spot is set by Start but not during Awake, since Awake runs
        // inside Object.Instantiate before the spot assigns itself.
        ReadConstraints();

        mReloadingStartTime = Time.time;
    }

    protected override void Update() {
        // Ship and scene references are cached once, on the first frame. mIsGamePlay is true only
        // if a scene controller instance exists at that moment.
        if (!mCached) {
            mCached = true;

            mCachedShip = GetShip();
            mCachedWeaponClassOptions = GetWeaponClassOptions();
            mGamePlayControllerInstance = GamePlaySceneController.Instance;
            mIsGamePlay = mGamePlayControllerInstance;
            mIsLocalShip = mCachedShip.IsLocalShip();
        }

        if (mHasLODController) {
            mLODConstroller.ManualUpdate();
        }

        if (mAutoAim) {
            AimAntiShipGuns(mLastAimingWorldPoint, true);
        }

        if (mIsGamePlay) {
            // Outside an ongoing battle the reload is held at its start, so it only progresses
            // while the battle goes on.
            if (!GamePlayStateMethods.BattleGoesOn(mGamePlayControllerInstance.GetGamePlayState())) {
                mReloadingStartTime = Time.time;
                mReloadSoundTriggered = false;
            } else {
                // Plays the main gun reload sound once per reload, for the local ship only, as
                // soon as the time left drops below the sound's length. With a 10 second reload
                // and a 2 second sound, it starts 8 seconds after the shot.
                if (mReloadingActive &&
                    !mReloadSoundTriggered &&
                    mIsLocalShip &&
                    mCachedShip.GetState() != ShipState.Dead &&
                    mCachedWeaponClassOptions.GetShipWeaponType() == ShipWeaponType.MainGun &&
                    GetReloadTimeRemained() < mCachedShip.GetShipSounds().GetReloadSoundLength(ShipWeaponType.MainGun)) {

                    mReloadSoundTriggered = true;
                    mCachedShip.GetShipSounds().PlayReloadSound(ShipWeaponType.MainGun);
                }
            }
        }
    }

    public void SetMainGunLevel(ShipMainGunLevel level) {
        mMainGunLevel = level;
    }

    public void SetSecondGunLevel(ShipSecondGunLevel level) {
        mSecondGunLevel = level;
    }

    public ShipSecondGunLevel GetSecondGunLevel() {
        return mSecondGunLevel;
    }

    public override void SetOutlineMaterial(Material mat) {
        mPlatform.GetComponent<MeshRenderer>().material = mat;
        mTrunk.GetComponent<MeshRenderer>().material = mat;
    }

    public override void SetSpotLookDirection(ShipWeaponSpotLookDirection direction) {
        // Sets the base yaw relative to the parent: 0 forward, 180 backward, -90 left, 90 right,
        // and the diagonals in 45 degree steps. FromParent copies the spot's rotation, so the spot
        // must already be set.
        switch (direction) {
            case ShipWeaponSpotLookDirection.Forward:
                transform.localRotation = Quaternion.AngleAxis(0, Vector3.up);
                break;
            case ShipWeaponSpotLookDirection.Backward:
                transform.localRotation = Quaternion.AngleAxis(180, Vector3.up);
                break;
            case ShipWeaponSpotLookDirection.Left:
                transform.localRotation = Quaternion.AngleAxis(-90, Vector3.up);
                break;
            case ShipWeaponSpotLookDirection.Right:
                transform.localRotation = Quaternion.AngleAxis(90, Vector3.up);
                break;
            case ShipWeaponSpotLookDirection.ForwardLeft:
                transform.localRotation = Quaternion.AngleAxis(-45, Vector3.up);
                break;
            case ShipWeaponSpotLookDirection.ForwardRight:
                transform.localRotation = Quaternion.AngleAxis(45, Vector3.up);
                break;
            case ShipWeaponSpotLookDirection.BackwardLeft:
                transform.localRotation = Quaternion.AngleAxis(-135, Vector3.up);
                break;
            case ShipWeaponSpotLookDirection.BackwardRight:
                transform.localRotation = Quaternion.AngleAxis(135, Vector3.up);
                break;
            case ShipWeaponSpotLookDirection.FromParent:
                transform.localRotation = GetSpot().GetRotation();
                break;
            default:
                CSLog.ThrowException("Unknown direction:" + direction);
                break;
        }

        // Every direction ends with the trunk tilted -10 degrees around X, which in Unity raises
        // the barrel.
        mTrunk.localRotation = Quaternion.AngleAxis(-10, Vector3.right);
    }

    public void AimAntiShipGuns(Vector3 worldPoint, bool autoAim) {
        // Outside an ongoing battle, or once the ship is dead, this returns early and keeps the
        // previous aim point and auto aim flag.
        if (!GamePlayStateMethods.BattleGoesOn(GamePlaySceneController.Instance.GetGamePlayState()) ||
            GetShip().GetState() == ShipState.Dead) {
            return;
        }

        mLastAimingWorldPoint = worldPoint;
        mAutoAim = autoAim;

        // The platform briefly takes the full look rotation only so the target yaw can be read in
        // its local space. The stepped yaw written below replaces it within the same call.
        Quaternion targetPlatformRotation = Quaternion.LookRotation(worldPoint - transform.position, Vector3.up);
        float platformYEuler = mPlatform.localEulerAngles.y;
        mPlatform.rotation = targetPlatformRotation;
        float targetPlatformYEulerMinus360To360 = mPlatform.localEulerAngles.y;

        // Both angles move from 0..360 into -180..180 so they can be compared with each other and
        // with mMinY and mMaxY.
        if (platformYEuler > 180) {
            platformYEuler -= 360;
        }
        if (targetPlatformYEulerMinus360To360 > 180) {
            targetPlatformYEulerMinus360To360 -= 360;
        }

        // Yaw turns toward the target at 15 degrees per second without overshooting: from 10
        // toward 30 with a 0.1 second frame, it reaches 11.5.
        if (targetPlatformYEulerMinus360To360 > platformYEuler) {
            platformYEuler += 15 * Time.deltaTime;
            if (platformYEuler > targetPlatformYEulerMinus360To360) {
                platformYEuler = targetPlatformYEulerMinus360To360;
            }
        } else if (targetPlatformYEulerMinus360To360 < platformYEuler) {
            platformYEuler -= 15 * Time.deltaTime;
            if (platformYEuler < targetPlatformYEulerMinus360To360) {
                platformYEuler = targetPlatformYEulerMinus360To360;
            }
        }

        // The yaw is clamped to the allowed range, and mHitExtremes records whether clamping
        // happened.
        if (platformYEuler < mMinY) {
            mHitExtremes = true;
            platformYEuler = mMinY;
        } else if (platformYEuler > mMaxY) {
            mHitExtremes = true;
            platformYEuler = mMaxY;
        } else {
            mHitExtremes = false;
        }
        mLastOffsetFromTarget = targetPlatformYEulerMinus360To360 - platformYEuler;

        mPlatform.localEulerAngles = new Vector3(0, platformYEuler, 0);
        // Aimed means within 0.5 degrees of the target yaw. This cannot hold when the target lies
        // outside the allowed range.
        mIsAimed = MyMath.Aprox(platformYEuler, targetPlatformYEulerMinus360To360, 0.5f);


        // The elevation angle comes back in radians and is negated because a positive X rotation
        // tilts the barrel down. It is then eased at 20 degrees per second, the same way as yaw.
        float anagleTarget = ProjectileMath.GetProjectileAngleToHitPoint(worldPoint - mTrunk.position, 800) * Mathf.Rad2Deg;
        anagleTarget *= -1;
        float angle = mTrunk.localEulerAngles.x;
        if (angle > 180) {
            angle -= 360;
        }
        if (anagleTarget > angle) {
            angle += 20 * Time.deltaTime;
            if (angle > anagleTarget) {
                angle = anagleTarget;
            }
        } else if (anagleTarget < angle) {
            angle -= 20 * Time.deltaTime;
            if (angle < anagleTarget) {
                angle = anagleTarget;
            }
        }
        mTrunk.localEulerAngles = new Vector3(angle, 0, 0);
    }

    public void AimAntiAircraftGuns(Vector3 worldPoint) {
        if (!GamePlayStateMethods.BattleGoesOn(GamePlaySceneController.Instance.GetGamePlayState()) ||
            GetShip().GetState() == ShipState.Dead) {
            return;
        }

        // Uses the same yaw stepping as AimAntiShipGuns but at 120 degrees per second; it stores
        // no aim point and leaves auto aim alone.
        Quaternion targetPlatformRotation = Quaternion.LookRotation(worldPoint - transform.position, Vector3.up);
        float platformYEuler = mPlatform.localEulerAngles.y;
        mPlatform.rotation = targetPlatformRotation;
        float targetPlatformYEulerMinus360To360 = mPlatform.localEulerAngles.y;

        if (platformYEuler > 180) {
            platformYEuler -= 360;
        }
        if (targetPlatformYEulerMinus360To360 > 180) {
            targetPlatformYEulerMinus360To360 -= 360;
        }

        if (targetPlatformYEulerMinus360To360 > platformYEuler) {
            platformYEuler += 120 * Time.deltaTime;
            if (platformYEuler > targetPlatformYEulerMinus360To360) {
                platformYEuler = targetPlatformYEulerMinus360To360;
            }
        } else if (targetPlatformYEulerMinus360To360 < platformYEuler) {
            platformYEuler -= 120 * Time.deltaTime;
            if (platformYEuler < targetPlatformYEulerMinus360To360) {
                platformYEuler = targetPlatformYEulerMinus360To360;
            }
        }

        if (platformYEuler < mMinY) {
            mHitExtremes = true;
            platformYEuler = mMinY;
        } else if (platformYEuler > mMaxY) {
            mHitExtremes = true;
            platformYEuler = mMaxY;
        } else {
            mHitExtremes = false;
        }
        mLastOffsetFromTarget = targetPlatformYEulerMinus360To360 - platformYEuler;

        mPlatform.localEulerAngles = new Vector3(0, platformYEuler, 0);
        mIsAimed = MyMath.Aprox(platformYEuler, targetPlatformYEulerMinus360To360, 0.5f);

        // The trunk takes the full world look rotation at once, with no easing.
        mTrunk.rotation = targetPlatformRotation;
    }

    public override void OnShipDie() {
        mPlatform.GetComponent<MeshRenderer>().material = mDestroyedMaterial;
        mTrunk.GetComponent<MeshRenderer>().material = mDestroyedMaterial;
    }



    /// <summary>
    /// Checks a target without moving the turret: the platform's yaw is read, replaced by the look
    /// rotation to get the target yaw, then written back. angleToTurn is the signed difference in
    /// -180..180 terms. The result is true only when the target yaw lies within mMinY..mMaxY.
    /// </summary>
    public bool TestAim(Vector3 worldPoint, out float angleToTurn) {
        Quaternion targetPlatformRotation = Quaternion.LookRotation(worldPoint - transform.position, Vector3.up);
        float platformYEuler = mPlatform.localEulerAngles.y;
        mPlatform.rotation = targetPlatformRotation;
        float targetPlatformYEulerMinus360To360 = mPlatform.localEulerAngles.y;
        mPlatform.localEulerAngles = new Vector3(0, platformYEuler, 0);

        if (platformYEuler > 180) {
            platformYEuler -= 360;
        }
        if (targetPlatformYEulerMinus360To360 > 180) {
            targetPlatformYEulerMinus360To360 -= 360;
        }

        angleToTurn = targetPlatformYEulerMinus360To360 - platformYEuler;
        if (targetPlatformYEulerMinus360To360 < mMinY ||
            targetPlatformYEulerMinus360To360 > mMaxY) {
            return false;
        }
        return true;
    }

    public void SetAntiShipTurretTarget(Ship ship) {
        mAntiShipTurretController.SetTarget(ship);
    }

    public void AntiShipShot(ShellType shellType, int availableShells) {
        Ship ship = GetShip();
        ShipWeaponClassOptions weaponClassOptions = GetWeaponClassOptions();
        ShipWeaponSpot spot = GetSpot();
        ShipWeaponType weaponType = weaponClassOptions.GetShipWeaponType();

        // Only the controlling ship spawns projectiles. The same synchronized timer value goes to
        // the local spawn and, when MustSendData is true, to the network message together with the
        // weapon type, class and spot indices, shell type and aim point.
        if (ship.IsControllingShip()) {
            int time = GamePlaySyncronizedTimer.GetTime();

            // The aim point is the last one stored by AimAntiShipGuns, with no start offset.
            SpawnProjectiles(shellType, availableShells, Vector3.zero, mLastAimingWorldPoint, time);

            if (ship.MustSendData()) {
                ship.GetPhotonShipLogic().OnTurretShot(weaponType, weaponClassOptions.GetIndex(), spot.GetIndex(),
                                                        shellType, availableShells, mLastAimingWorldPoint, time);
            }
        }
        // mTurretShotFXInstantiator is set only if the trunk has that child. Without it the FX is
        // skipped, as is the sound below without an AudioSource.
        if (mTurretShotFXInstantiator) {
            mTurretShotFXInstantiator.OnShot();
        }

        // The shot sound plays only when the camera is within the source's max distance, at a
        // random pitch between 0.8 and 1.2.
        if (mShotAudioSource && Vector3.Distance(GamePlayGlobalData.Instance.GetWorldCameraPos(), transform.position) < mShotAudioSource.maxDistance) {
            mShotAudioSource.pitch = MyMath.GetRandomFloat(0.8f, 1.2f);
            mShotAudioSource.Play();
        }

        // Every shot, on any ship, restarts the reload and re-arms the reload sound.
        mReloadingStartTime = Time.time;
        mReloadSoundTriggered = false;

        // On the local player's ship each shot counts once per barrel end, so a three-barrel
        // turret adds 3 shots. Any weapon type other than main or secondary gun throws.
        if (ship.GetShipGamePlayData().IsLocalPlayer()) {
            if (weaponType == ShipWeaponType.MainGun) {
                StatisticsMainGuns stats = GamePlayStatistics.Instance.GetStatisticsMainGuns();
                stats.mShots += mEnds.Length;
            } else if (weaponType == ShipWeaponType.SecondGun) {
                StatisticsAntiShipGuns stats = GamePlayStatistics.Instance.GetStatisticsAntiShipGuns();
                stats.mShots += mEnds.Length;
            } else {
                CSLog.ThrowException("Unknown weapon type:");
            }
        }
    }

    public void SpawnProjectiles(ShellType shellType, int availableShells, Vector3 startOffset, Vector3 target, int starTime) {
        ProjectilesManager.Instance.SpawnProjectiles(this, shellType, availableShells, starTime, startOffset, target);
    }

    public override void SetDestroyedMaterial(Material mat) {
        mDestroyedMaterial = mat;
    }

    public override Material GetDestroyedMaterial() {
        return mDestroyedMaterial;
    }

    public float GetAngleOffsetFromTarget() {
        return mLastOffsetFromTarget;
    }

    public bool DidHitExtremes() {
        return mHitExtremes;
    }

    public bool IsAimed() {
        return mIsAimed;
    }

    public bool CanShotNow() {
        return IsReloaded() && IsAimed();
    }

    public bool IsReloaded() {
        return GetReloadProgress() >= 1f;
    }

    public int GetReloadTime() {
        // The main gun level wins when set, and the flag bonus is subtracted: a level reload of 20
        // with a bonus of 2 gives 18 seconds. Otherwise the secondary gun level is used, so one of
        // the two levels must be set.
        if (mMainGunLevel != null) {
            Ship ship = GetShip();
            int flatAddition = ship.GetShipData().GetFlagAddition(ShipBuffType.ReloadTime, ship.GetShipCustomizationData().GetFlagName());
            return mMainGunLevel.GetReloadTime() - flatAddition;
        }
        return mSecondGunLevel.GetReloadTime();
    }

    public float GetReloadProgress() {
        if (!mReloadingActive) {
            return 0f;
        }
        // Fraction of the reload done, clamped to 0..1: 9 seconds into an 18 second reload gives
        // 0.5.
        return Mathf.Clamp01((Time.time - mReloadingStartTime) / GetReloadTime());
    }

    public float GetReloadTimeRemained() {
        if (!mReloadingActive) {
            return GetReloadTime();
        }
        // Never negative: 9 seconds into an 18 second reload leaves 9.
        return Mathf.Max(GetReloadTime() - (Time.time - mReloadingStartTime), 0f);
    }

    public void ResetReloadTime() {
        mReloadingStartTime = Time.time;
        mReloadSoundTriggered = false;
    }

    public void SetReloadingActive(bool state) {
        mReloadingActive = state;
    }



    public int GetDamage() {
        if (mMainGunLevel != null) {
            // Main gun damage, including the flag bonus, is computed on the first call and reused
            // afterwards, even if SetMainGunLevel changes the level later. Secondary damage is
            // read fresh each time.
            if (!mMainGunsDamageCached) {
                mMainGunsDamageCached = true;
                Ship ship = GetShip();
                int flatAddition = ship.GetShipData().GetFlagAddition(ShipBuffType.Damage, ship.GetShipCustomizationData().GetFlagName());
                mMainGunsDamage = mMainGunLevel.GetDamage() + flatAddition;
            }
            return mMainGunsDamage;
        }
        return mSecondGunLevel.GetDamage();
    }

    public Transform GetTrunkTransform() {
        return mTrunk;
    }

    public MeshRenderer GetPlatformMeshRenderer() {
        return mPlatformMeshRenderer;
    }

    public MeshRenderer GetTrunkMeshRenderer() {
        return mTrunkMeshRenderer;
    }

    public int EndsCount() {
        return mEnds.Length;
    }

    public Vector3 GetEnd(int i) {
        // Returns a trunk-local position as read in Awake.
        return mEnds[i];
    }

    public Vector3 GetGlobalEndsMidPoint() {
        return mTrunk.TransformPoint(mEndsMidPoint);
    }

    public TurretProjectileData GetTurretProjectileData() {
        return mTurretProjectileData;
    }












    private void ReadConstraints() {
        ShipWeaponSpot spot = GetSpot();
        ShipWeaponClassOptions classOptions = GetWeaponClassOptions();
        // Limits are looked up by the weapon type of the option named after this object, the
        // ship's name, the class index and the spot index.
        ShipWeaponConstraints.Instance.GetContraints(classOptions.GetOption(GetName()).GetWeaponType(), classOptions.GetShipData().GetName(), classOptions.GetIndex(), spot.GetIndex(), out mMinY, out mMaxY);
    }

    private void UpdateConstraints() {
        float platformYEuler = mPlatform.localEulerAngles.y;
        if (platformYEuler > 180) {
            platformYEuler -= 360;
        }

        ShipWeaponSpot spot = GetSpot();
        ShipWeaponClassOptions classOptions = GetWeaponClassOptions();
        // Stores the platform's current yaw, in -180..180 form, as a turret constraint for this
        // ship, class and spot.
        ShipWeaponConstraints.Instance.SetTurretConstraints(classOptions.GetShipWeaponType(), classOptions.GetShipData().GetName(), classOptions.GetIndex(), spot.GetIndex(), platformYEuler);
    }

    private void TestConstraints() {
        float platformYEuler = mPlatform.localEulerAngles.y;
        if (platformYEuler > 180) {
            platformYEuler -= 360;
        }

        // Reloads the limits on every call, then sweeps the platform between them at 150 degrees
        // per second, reversing direction at each limit.
        ReadConstraints();
        if (mConstraintsTestDirection == -1) {
            platformYEuler -= 1 * Time.deltaTime * 150;
            if (platformYEuler < mMinY) {
                platformYEuler = mMinY;
                mConstraintsTestDirection = 1;
            }
        } else if (mConstraintsTestDirection == 1) {
            platformYEuler += 1 * Time.deltaTime * 150;
            if (platformYEuler > mMaxY) {
                platformYEuler = mMaxY;
                mConstraintsTestDirection = -1;
            }
        }
        mPlatform.localEulerAngles = new Vector3(0, platformYEuler, 0);
    }
}
