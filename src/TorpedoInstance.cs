/*
 * Runs one torpedo launcher on a ship. It tracks rounds fired and reload time, checks whether a
 * requested angle lies on the launcher's active side, and fires a fan of torpedo tubes through
 * GamePlayTorpedoesManager. Throw reports the launch over the network when the ship must send
 * data. Later, OnLocalTorpedoTubeUnderwater reports a tube entering the water and, on the
 * controlling client, spawns the underwater torpedo with the synchronized time. SetLevel must be
 * called before rounds or reload are queried, since both read the level.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class TorpedoInstance : WeaponInstance
{
    [SerializeField] private Material mDestroyedMaterial;
    [SerializeField] private float mTorpedoTubeScale = 1.0f;
    [SerializeField] private int mTorpedoLaunchers;

    private ShipTorpedoLevel mLevel;
    private Transform mBody;
    private MeshRenderer mBodyMeshRenderer;
    private ShipWeaponInstanceLODController mLODConstroller;

    private TorpedoSpotActiveSide mActiveSide;
    /// <summary>
    /// Launches so far, held as an ObscuredInt. Rounds left is the level's round count minus this.
    /// </summary>
    private ObscuredInt mThrowCounter;
    /// <summary>
    /// Time.time when the current reload began. It is reset on each throw and while the battle is
    /// not running.
    /// </summary>
    private float mReloadingStartTime;

    private bool mReloadSoundTriggered;

    protected override void Awake()
    {
        mBody = transform.Find("Mesh");
        mBodyMeshRenderer = mBody.GetComponent<MeshRenderer>();
    }

    protected override void Start()
    {
        if (MySceneManager.ActiveScene() == Scenes.GAME_PLAY_SCENE)
        {
            // Significance is the volume of the scaled mesh bounds: bounds of 2 x 1 x 4 at scale
            // 0.5 give 1 x 0.5 x 2, so 1.
            Vector3 boundsMultiplied = Vector3.Scale(mBody.GetComponent<MeshFilter>().mesh.bounds.size, transform.localScale);
            float significance = boundsMultiplied.x * boundsMultiplied.y * boundsMultiplied.z;

            MeshRenderer[] renderers = { mBody.GetComponent<MeshRenderer>() };
            mLODConstroller = new ShipWeaponInstanceLODController(transform, renderers, significance);
        }

        mActiveSide = GetSpot().GetTorpedoSpotActiveSide();

        mReloadingStartTime = Time.time;
        mReloadSoundTriggered = false;
    }

    protected override void Update()
    {
        if (mLODConstroller != null)
        {
            mLODConstroller.ManualUpdate();
        }

        if (GamePlaySceneController.Instance)
        {
            // Outside the battle the reload start keeps moving to now, so the first reload runs
            // from the moment the battle starts.
            if (!GamePlayStateMethods.BattleGoesOn(GamePlaySceneController.Instance.GetGamePlayState()))
            {
                mReloadingStartTime = Time.time;
                mReloadSoundTriggered = false;
            }
            else
            {
                Ship ship = GetShip();
                // The local ship's reload sound plays once per reload, when the time left drops
                // below the sound's length. With a 10 s reload and a 2 s sound it starts at 8 s.
                if (!mReloadSoundTriggered && ship.IsLocalShip() && ship.GetState() != ShipState.Dead && GetReloadTimeRemained() < ship.GetShipSounds().GetReloadSoundLength(ShipWeaponType.Torpedo))
                {
                    mReloadSoundTriggered = true;
                    ship.GetShipSounds().PlayReloadSound(ShipWeaponType.Torpedo);
                }
            }
        }
    }

    public void SetLevel(ShipTorpedoLevel level)
    {
        mLevel = level;
    }

    public ShipTorpedoLevel GetLevel()
    {
        return mLevel;
    }

    public MeshRenderer GetBodyMeshRenderer()
    {
        return mBodyMeshRenderer;
    }

    public override void SetOutlineMaterial(Material mat)
    {
        mBody.GetComponent<MeshRenderer>().material = mat;
    }

    public override void SetSpotLookDirection(ShipWeaponSpotLookDirection direction)
    {
        switch (direction)
        {
            case ShipWeaponSpotLookDirection.Forward:
                transform.localRotation = Quaternion.AngleAxis(0.0f, Vector3.up);
                break;

            case ShipWeaponSpotLookDirection.Backward:
                transform.localRotation = Quaternion.AngleAxis(180.0f, Vector3.up);
                break;

            case ShipWeaponSpotLookDirection.Left:
                transform.localRotation = Quaternion.AngleAxis(-90.0f, Vector3.up);
                break;

            case ShipWeaponSpotLookDirection.Right:
                transform.localRotation = Quaternion.AngleAxis(90.0f, Vector3.up);
                break;

            case ShipWeaponSpotLookDirection.FromParent:
                transform.localRotation = GetSpot().GetRotation();
                break;

            default:
                CSLog.ThrowException("Unknown direction:" + direction);
                break;
        }
    }

    public override void OnShipDie()
    {
        mBody.GetComponent<MeshRenderer>().material = mDestroyedMaterial;
    }

    public void Throw(float angle, TorpedoSpreadType spreadType)
    {
        ShipWeaponSpot spot = GetSpot();
        ShipWeaponClassOptions classOptions = GetWeaponClassOptions();
        Ship ship = GetShip();

        if (ship.MustSendData())
        {
            ship.GetPhotonShipLogic().OnTorpedoThrow(angle, spreadType, classOptions.GetIndex(), spot.GetIndex());
        }

        float angleRange = TorpedoSpreadTypeMethods.GetAngle(spreadType);
        // Angle step between neighbouring launchers, so the fan spans the spread's full angle. A
        // single launcher gets no step.
        float realAngleRange = mTorpedoLaunchers > 1 ? (float)angleRange / (mTorpedoLaunchers - 1) : 0.0f;

        for (int i = 0; i < mTorpedoLaunchers; i++)
        {
            // Tubes are centred on the requested angle: 3 launchers over 30 degrees give a
            // 15-degree step and angles of angle - 15, angle and angle + 15.
            GamePlayTorpedoesManager.Instance.SpawnTorpedoTube(ship, this, angle - realAngleRange * (mTorpedoLaunchers - 1) * 0.5f + realAngleRange * i, mTorpedoTubeScale * transform.localScale.x);
        }

        mThrowCounter++;
        mReloadingStartTime = Time.time;
        mReloadSoundTriggered = false;

        // Launch statistics count every tube, and only for the local player's ship.
        if (ship.GetShipGamePlayData().IsLocalPlayer())
        {
            StatisticsTorpedoes torpedoesStatistics = GamePlayStatistics.Instance.GetStatisticsTorpedoes();
            torpedoesStatistics.mLaunched += mTorpedoLaunchers;
        }
    }

    public void OnLocalTorpedoTubeUnderwater(Vector3 startPos, float angle)
    {
        ShipWeaponSpot spot = GetSpot();
        ShipWeaponClassOptions classOptions = GetWeaponClassOptions();
        Ship ship = GetShip();

        if (ship.MustSendData())
        {
            ship.GetPhotonShipLogic().OnTorpedoUnderwater(startPos, angle, classOptions.GetIndex(), spot.GetIndex());
        }
        // Only the controlling client spawns the underwater torpedo here, stamped with the
        // synchronized time.
        if (ship.IsControllingShip())
        {
            OnTorpedoTubeUnderwater(startPos, angle, GamePlaySyncronizedTimer.GetTime());
        }
    }

    /// <summary>
    /// Takes the start time as a parameter, so a spawn can use a time supplied by the caller rather
    /// than the local clock.
    /// </summary>
    public void OnTorpedoTubeUnderwater(Vector3 startPos, float angle, int starTime)
    {
        ShipWeaponSpot spot = GetSpot();
        ShipWeaponClassOptions classOptions = GetWeaponClassOptions();
        GamePlayTorpedoesManager.Instance.SpawnUnderwaterTorpedo(GetShip(), ShipWeaponType.Torpedo, classOptions.GetIndex(), spot.GetIndex(), startPos, angle, starTime);
    }

    public override void SetDestroyedMaterial(Material mat)
    {
        mDestroyedMaterial = mat;
    }

    public override Material GetDestroyedMaterial()
    {
        return mDestroyedMaterial;
    }

    /// <summary>
    /// Needs a full reload, an angle on the active side and at least one round left.
    /// </summary>
    public bool CanThrowNow(float angle)
    {
        return IsReloaded() && IsValidAngle(angle) && RoundsLeft() > 0;
    }

    public bool IsReloaded()
    {
        return GetReloadProgress() >= 1.0f;
    }

    public int RoundsLeft()
    {
        return mLevel.GetRounds() - (int)mThrowCounter;
    }

    /// <summary>
    /// Compares the look angle with 90 degrees, using the side's range as tolerance. With All the
    /// sign is dropped and 40 degrees of tolerance allow 50 to 130. Left negates the angle and
    /// Right uses it as is, each allowing 30 to 150.
    /// </summary>
    public bool IsValidAngle(float angle)
    {
        Ship ship = GetSpot().GetShipWeaponClassOptions().GetShipData().GetShip();
        float requestedLookAngle = MyMath.GetLookAngle(ship.transform.eulerAngles.y, angle);
        float visibilityAngle = GetAngleRange();
        if (mActiveSide == TorpedoSpotActiveSide.All)
        {
            requestedLookAngle = Mathf.Abs(requestedLookAngle);
            return requestedLookAngle >= 90.0f - visibilityAngle && requestedLookAngle <= 90.0f + visibilityAngle;
        }
        else if (mActiveSide == TorpedoSpotActiveSide.Left)
        {
            requestedLookAngle = -requestedLookAngle;
            return requestedLookAngle >= 90.0f - visibilityAngle && requestedLookAngle <= 90.0f + visibilityAngle;
        }
        else if (mActiveSide == TorpedoSpotActiveSide.Right)
        {
            return requestedLookAngle >= 90.0f - visibilityAngle && requestedLookAngle <= 90.0f + visibilityAngle;
        }
        else
        {
            CSLog.ThrowException("Wrong active side:" + mActiveSide);
            return false;
        }
    }

    public float GetAngleRange()
    {
        if (mActiveSide == TorpedoSpotActiveSide.All)
        {
            return 40.0f;
        }
        else if (mActiveSide == TorpedoSpotActiveSide.Left || mActiveSide == TorpedoSpotActiveSide.Right)
        {
            return 60.0f;
        }
        else
        {
            CSLog.ThrowException("Wrong active side:" + mActiveSide);
            return 0.0f;
        }
    }

    public TorpedoSpotActiveSide GetActiveSide()
    {
        return mActiveSide;
    }

    /// <summary>
    /// With no rounds left, progress stays 0, so IsReloaded and CanThrowNow stay false. Otherwise
    /// it is elapsed time over reload time clamped to 0..1; for example, 4 s into a 10 s reload
    /// gives 0.4.
    /// </summary>
    public float GetReloadProgress()
    {
        if (RoundsLeft() <= 0)
        {
            return 0.0f;
        }

        return Mathf.Clamp01((Time.time - mReloadingStartTime) / mLevel.GetReloadTime());
    }

    /// <summary>
    /// With no rounds left this reports the full reload time, not zero.
    /// </summary>
    public float GetReloadTimeRemained()
    {
        if (RoundsLeft() <= 0)
        {
            return mLevel.GetReloadTime();
        }

        return Mathf.Max(mLevel.GetReloadTime() - (Time.time - mReloadingStartTime), 0.0f);
    }
}
