/// <summary>
/// Base for a warplane in flight: it tracks hit points and damage, credits damage and loss
/// statistics, and manages visibility and level of detail. Subclasses define speed, whether it can
/// be shot, its reaction to the owning ship dying, and how it is killed. Awake finds the Mesh,
/// Blades and Shadow children and makes inactive instances of the fire trail and explosion effect
/// under mCenter. Start then creates two LOD controllers that Update drives and that SetVisible
/// forces hidden or releases, so SetVisible relies on Start having run.
/// </summary>
public abstract class InAirWarplaneInstance : UnityEngine.MonoBehaviour {
    [UnityEngine.SerializeField]
    private UnityEngine.Transform mCenter;

    [UnityEngine.SerializeField]
    protected float mInFlightPitch;

    [UnityEngine.SerializeField]
    protected UnityEngine.ParticleSystem mFireTrail;

    [UnityEngine.SerializeField]
    protected WarplaneExplosionFX mWarplaneExplosionFX;

    [UnityEngine.SerializeField]
    protected UnityEngine.AudioSource mEngineSound;

    protected UnityEngine.Rigidbody mRigidBody;
    protected GamePlaySyncronizedTimer mTimer = new GamePlaySyncronizedTimer();
    protected Ship mShip;

    protected InAirWarplaneType mWarplaneType;
    protected int mID;
    /// <summary>
    /// ObscuredInt and ObscuredFloat hold total HP and accumulated damage; damage is a float so
    /// fractional hits add up.
    /// </summary>
    protected CodeStage.AntiCheat.ObscuredTypes.ObscuredInt mHP;
    protected CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat mDamageTaken;

    protected UnityEngine.Transform mPlane;
    protected UnityEngine.Transform mBlades;
    protected UnityEngine.Transform mShadow;

    protected bool mWaterImpactInstantiated;

    private ShipWeaponInstanceLODController mBodyLODConstroller;
    /// <summary>
    /// These flags let Update skip the controllers until Start has built them.
    /// </summary>
    private bool mHasBodyLODConstroller;

    private ShipWeaponInstanceLODController mPartsLODConstroller;
    private bool mHasPartsLODConstroller;

    #region unity_methods
    protected virtual void Awake() {
        mRigidBody = GetComponent<UnityEngine.Rigidbody>();
        mRigidBody.detectCollisions = false;

        mPlane = transform.Find("Mesh");
        mBlades = mPlane.Find("Blades");
        mShadow = mPlane.Find("Shadow");

        // The serialized prefab reference is replaced by this plane's own instance, kept inactive
        // here.
        mFireTrail = UnityEngine.Object.Instantiate(mFireTrail);
        mFireTrail.gameObject.SetActive(false);
        // Parenting with worldPositionStays false keeps the local offset relative to mCenter. The
        // local position is then set to zero after parenting, placing it at mCenter.
        mFireTrail.transform.SetParent(mCenter, false);
        mFireTrail.transform.localPosition = UnityEngine.Vector3.zero;

        mWarplaneExplosionFX = UnityEngine.Object.Instantiate(mWarplaneExplosionFX);
        mWarplaneExplosionFX.gameObject.SetActive(false);
        mWarplaneExplosionFX.transform.SetParent(mCenter, false);
        mWarplaneExplosionFX.transform.localPosition = UnityEngine.Vector3.zero;
    }

    protected virtual void Start() {
        // The body LOD controller gets the product of the mesh bounds' three dimensions after this
        // object's local scale, while the parts controller gets a fixed 30.
        UnityEngine.Vector3 size = UnityEngine.Vector3.Scale(mPlane.GetComponent<UnityEngine.MeshFilter>().mesh.bounds.size, transform.localScale);
        float area = size.x * size.y * size.z;
        mBodyLODConstroller = new ShipWeaponInstanceLODController(transform, new UnityEngine.MeshRenderer[] { mPlane.GetComponent<UnityEngine.MeshRenderer>() }, area);
        mHasBodyLODConstroller = true;

        UnityEngine.MeshRenderer[] partRenderers = null;
        // Shadow is optional; without it only the blades join the parts controller.
        if (mShadow) {
            partRenderers = new UnityEngine.MeshRenderer[] { mBlades.GetComponent<UnityEngine.MeshRenderer>(), mShadow.GetComponent<UnityEngine.MeshRenderer>() };
        } else {
            partRenderers = new UnityEngine.MeshRenderer[] { mBlades.GetComponent<UnityEngine.MeshRenderer>() };
        }
        mPartsLODConstroller = new ShipWeaponInstanceLODController(transform, partRenderers, 30.0f);
        mHasPartsLODConstroller = true;
    }

    protected virtual void Update() {
        if (mHasBodyLODConstroller) {
            mBodyLODConstroller.ManualUpdate();
        }
        if (mHasPartsLODConstroller) {
            mPartsLODConstroller.ManualUpdate();
        }
    }
    #endregion

    #region interface
    public abstract int GetSpeed();

    public string GetName() {
        return name;
    }

    public Ship GetOwner() {
        return mShip;
    }

    public InAirWarplaneType GetWarplaneType() {
        return mWarplaneType;
    }

    public int GetID() {
        return mID;
    }

    public int GetTotalHP() {
        return mHP;
    }

    public int GetCurrentHP() {
        // Damage is truncated before subtracting and the result never goes below 0. Example: 100
        // HP with 37.6 damage taken gives 63.
        return UnityEngine.Mathf.Max((int)mHP - (int)(float)mDamageTaken, 0);
    }

    public void OnDamaged(InAirWarplaneDamagedBy damagedBy, Ship otherShip, float damage) {
        if (CanBeShoted()) {
            // Damage is capped at the remaining HP so statistics never count overkill. Example:
            // with 10 HP left, a 25 hit counts as 10.
            damage = UnityEngine.Mathf.Min(damage, GetCurrentHP());

            mDamageTaken += damage;
            // Damage statistics are credited only when the attacking ship is the local player.
            if (otherShip.GetShipGamePlayData().IsLocalPlayer()) {
                if (damagedBy == InAirWarplaneDamagedBy.ByAntiAircraftGun) {
                    // If warplane was damaged by AAG,antiaircraft guns ,then it must belong to enemy
                    StatisticsAntiAircraftGuns aag = GamePlayStatistics.Instance.GetStatisticsAntiAircraftGuns();
                    aag.mDamage += UnityEngine.Mathf.RoundToInt(damage);
                } else if (damagedBy == InAirWarplaneDamagedBy.ByInterceptors) {
                    // If warplane was damaged by Interceptors,then it must belong to enemy
                    StatisticsInterceptors interceptors = GamePlayStatistics.Instance.GetStatisticsInterceptors();
                    interceptors.mDamage += UnityEngine.Mathf.RoundToInt(damage);
                } else {
                    CSLog.ThrowException("Unknown damaged by:" + (int)damagedBy);
                }
            }

            // Death is handled only on the instance whose ship is the controlling one; a loss is
            // recorded when the local player owns the plane, then Kill runs.
            if (GetCurrentHP() == 0 && mShip.IsControllingShip()) {
                if (mShip.GetShipGamePlayData().IsLocalPlayer()) {
					if (mWarplaneType == InAirWarplaneType.TorpedoBomber) {
						StatisticsTorpedoBombers torpedoBombers = GamePlayStatistics.Instance.GetStatisticsTorpedoBombers(); // warplane belongs to local player
						torpedoBombers.mLost += 1;
					} else if (mWarplaneType == InAirWarplaneType.DiveBomber) {
						StatisticsDiveBombers diveBombers = GamePlayStatistics.Instance.GetStatisticsDiveBombers(); // warplane belongs to local player
						diveBombers.mLost += 1;
					}
                }

                Kill(damagedBy, otherShip);
            }
        }
    }

    public abstract void OnShipDie(ShipDieReason reason);

    public abstract bool CanBeShoted();

    public abstract void Kill(InAirWarplaneDamagedBy killedBy, Ship killer);

    public void SetVisible(bool visible) {
        // The engine sound's enabled flag is written only when it changes.
        if (mEngineSound.enabled != visible) {
            mEngineSound.enabled = visible;
        }

        // Showing releases both LOD controllers to their own logic; hiding forces both off.
        if (visible) {
            mBodyLODConstroller.DisableForcedState();
            mPartsLODConstroller.DisableForcedState();
        } else {
            mBodyLODConstroller.SetForcedState(false);
            mPartsLODConstroller.SetForcedState(false);
        }
    }
    #endregion
}
