using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Flies the shells of main and secondary guns. Each shell follows the ballistic path of
/// ProjectileMath from its barrel end to its target point; every frame the path segment flown is
/// ray cast against ship hulls, decks and towers, and terrain. A ship hit goes to the collider's
/// OnProjectileHit, which lets the ship apply the damage; a shell reaching the sea splashes.
/// Position comes from the time since the shot, so every client flies a shell the same way.
/// </summary>
public class ProjectilesManager : MonoBehaviour
{
    private const float sMaxFlightTime = 30f;
    // The distance over which the damage multiplier falls from its close-range to its long-range value.
    private const float sDamageFalloffDistance = 5000f;

    private static ProjectilesManager sInstance;

    [SerializeField]
    private ProjectileTrailsManager mTrailsManager;

    private List<Projectile> mProjectiles;
    private List<Projectile> mPool;
    private RaycastHit[] mRayCastHits;
    private int mShipHullColliderLayerMask;
    private int mShipDeckAndTowerColliderLayerMask;
    private int mTerrainColliderLayerMask;

    public static ProjectilesManager Instance
    {
        get { return sInstance; }
    }

    void Awake()
    {
        sInstance = this;

        mProjectiles = new List<Projectile>();
        mPool = new List<Projectile>();
        mRayCastHits = new RaycastHit[10];
    }

    void Start()
    {
        mShipHullColliderLayerMask = 1 << LayerMask.NameToLayer("ShipHullCollider");
        mShipDeckAndTowerColliderLayerMask = 1 << LayerMask.NameToLayer("ShipDeckAndTowerCollider");
        mTerrainColliderLayerMask = 1 << LayerMask.NameToLayer("TerrainProjectileCollider");
    }

    void Update()
    {
        UpdateProjectiles();

        if (HasTrails())
        {
            mTrailsManager.ManualUpdate();
        }
    }

    /// <summary>
    /// One shell per barrel end, at most availableShells. The barrels are parallel, so each shell
    /// lands as far from the target as its barrel is from the barrels' midpoint. startOffset moves
    /// the barrel ends to where they were when the shot was fired on another client.
    /// </summary>
    public void SpawnProjectiles(TurretInstance turret, ShellType shellType, int availableShells, int startTime, Vector3 startOffset, Vector3 target)
    {
        int count = Mathf.Min(availableShells, turret.EndsCount());
        if (count <= 0)
        {
            return;
        }

        ShipWeaponClassOptions weaponClassOptions = turret.GetWeaponClassOptions();
        Transform trunk = turret.GetTrunkTransform();
        Vector3 midPoint = turret.GetGlobalEndsMidPoint() + startOffset;
        TurretProjectileData projectileData = turret.GetTurretProjectileData();
        float scale = projectileData ? projectileData.GetScale() : 1f;
        int headID = projectileData ? projectileData.GetHeadID() : 0;
        float speed = ProjectileMath.cDefaultProjectileSpeed;

        for (int i = 0; i < count; i++)
        {
            Vector3 start = trunk.TransformPoint(turret.GetEnd(i)) + startOffset;
            Vector3 end = target + (start - midPoint);
            Vector3 vec = end - start;
            float angle = ProjectileMath.GetProjectileAngleToHitPoint(vec, speed);
            if (float.IsNaN(angle))
            {
                // Beyond reach: the shell flies toward the target as far as the gun carries.
                Vector3 flat = new Vector3(vec.x, 0f, vec.z);
                end = start + flat.normalized * (speed * speed / ProjectileMath.cProjectileGravity) * 0.99f;
                end.y = start.y;
                vec = end - start;
                angle = ProjectileMath.GetProjectileAngleToHitPoint(vec, speed);
            }

            Projectile projectile = GetFromPool();
            projectile.mOwnerShip = turret.GetShip();
            projectile.mTimeElapsed.Reset(startTime);
            projectile.mWeaponType = weaponClassOptions.GetShipWeaponType();
            projectile.mClassIndex = weaponClassOptions.GetIndex();
            projectile.mTurretIndex = turret.GetSpot().GetIndex();
            projectile.mShellType = shellType;
            projectile.mStart = start;
            projectile.mEnd = end;
            projectile.mLast = start;
            projectile.mHeadID = headID;
            projectile.mDistanceTraveled = 0f;
            projectile.mDirectionAndSpeed = vec.normalized * speed * Mathf.Cos(angle);
            projectile.mVerticalSpeed = speed * Mathf.Sin(angle);
            projectile.mDamageMultiplier = GetDamageMultiplier(vec.magnitude);
            projectile.mTrail = null;
            if (HasTrails())
            {
                Vector3 right = Vector3.Cross(Vector3.up, vec).normalized;
                projectile.mTrail = mTrailsManager.GetNewTrail(startTime, scale, start, end, right, speed);
            }
            mProjectiles.Add(projectile);
        }
    }

    /// <summary>
    /// True when a shell at the standard speed reaches the point and no terrain stands in the way
    /// of its path.
    /// </summary>
    public bool ProjectileCanReachPosition(Vector3 start, Vector3 end)
    {
        float speed = ProjectileMath.cDefaultProjectileSpeed;
        Vector3 vec = end - start;
        if (float.IsNaN(ProjectileMath.GetProjectileAngleToHitPoint(vec, speed)))
        {
            return false;
        }

        // The arc is checked in eight straight pieces.
        float flightTime = ProjectileMath.GetProjectileTimeToFlight(vec, speed);
        Vector3 last = start;
        for (int i = 1; i <= 8; i++)
        {
            Vector3 next = ProjectileMath.GetProjectilePos(start, end, speed, flightTime * i / 8f);
            Vector3 segment = next - last;
            int hits = Physics.RaycastNonAlloc(last, segment.normalized, mRayCastHits, segment.magnitude,
                                               mTerrainColliderLayerMask, QueryTriggerInteraction.Ignore);
            if (hits > 0)
            {
                return false;
            }
            last = next;
        }
        return true;
    }

    /// <summary>
    /// Line of fire of a secondary turret: the target is within reach and no terrain is in the way.
    /// </summary>
    public bool SecondaryCanShot(TurretInstance turret, Ship ownerShip, Ship target)
    {
        if (ownerShip.GetState() == ShipState.Dead || target.GetState() == ShipState.Dead)
        {
            return false;
        }
        return ProjectileCanReachPosition(turret.GetGlobalEndsMidPoint(), target.transform.position);
    }

    private void UpdateProjectiles()
    {
        int layerMask = mShipHullColliderLayerMask | mShipDeckAndTowerColliderLayerMask | mTerrainColliderLayerMask;

        for (int i = 0; i < mProjectiles.Count; i++)
        {
            Projectile projectile = mProjectiles[i];
            projectile.mTimeElapsed.UpdateTime();
            float t = projectile.mTimeElapsed.TimeElapsed();

            Vector3 pos = projectile.mDirectionAndSpeed * t;
            pos.y = projectile.mVerticalSpeed * t - 0.5f * ProjectileMath.cProjectileGravity * t * t;
            pos += projectile.mStart;

            Vector3 segment = pos - projectile.mLast;
            int hit = segment.magnitude > 0f ? FindHit(projectile, segment, layerMask) : -1;
            // The sea surface is at height 0.
            bool inWater = hit < 0 && pos.y <= 0f;
            Vector3 impact = pos;
            if (inWater && projectile.mLast.y > 0f)
            {
                impact = Vector3.Lerp(projectile.mLast, pos, projectile.mLast.y / (projectile.mLast.y - pos.y));
            }

            projectile.mDistanceTraveled += segment.magnitude;
            projectile.mLast = pos;

            if (hit < 0 && !inWater && t <= sMaxFlightTime)
            {
                continue;
            }

            // The shell is gone before its effects run, so it ends even if an effect fails.
            mProjectiles.RemoveAt(i);
            i--;
            if (projectile.mTrail != null)
            {
                projectile.mTrail.OnProjectileDestroyed();
                projectile.mTrail = null;
            }
            if (hit >= 0)
            {
                OnHit(projectile, hit);
            }
            else if (inWater)
            {
                TurretProjectileData projectileData = GetProjectileData(projectile);
                GamePlayWaterImpactManager.Instance.InstantiateWaterImpact(impact, projectileData ? projectileData.GetScale() : 1f);
            }
            projectile.mOwnerShip = null;
            mPool.Add(projectile);
        }
    }

    /// <summary>
    /// Casts the segment flown this frame; the index of the nearest hit that is not the firing
    /// ship itself, or -1.
    /// </summary>
    private int FindHit(Projectile projectile, Vector3 segment, int layerMask)
    {
        int count = Physics.RaycastNonAlloc(projectile.mLast, segment.normalized, mRayCastHits, segment.magnitude,
                                            layerMask, QueryTriggerInteraction.Ignore);
        int nearest = -1;
        for (int k = 0; k < count; k++)
        {
            Transform hitTransform = mRayCastHits[k].transform;
            ShipHullCollider hull = hitTransform.GetComponent<ShipHullCollider>();
            ShipDeckAndTowerCollider deck = hitTransform.GetComponent<ShipDeckAndTowerCollider>();
            // Shells leave the barrels inside their own ship's colliders.
            if ((hull && hull.GetShip() == projectile.mOwnerShip) || (deck && deck.GetShip() == projectile.mOwnerShip))
            {
                continue;
            }
            if (nearest < 0 || mRayCastHits[k].distance < mRayCastHits[nearest].distance)
            {
                nearest = k;
            }
        }
        return nearest;
    }

    /// <summary>
    /// A ship's hull, deck or tower takes the hit through its collider; terrain only explodes.
    /// </summary>
    private void OnHit(Projectile projectile, int hit)
    {
        Vector3 hitPoint = mRayCastHits[hit].point;
        ShipHullCollider hullCollider = mRayCastHits[hit].transform.GetComponent<ShipHullCollider>();
        if (hullCollider)
        {
            hullCollider.OnProjectileHit(projectile.mOwnerShip, projectile.mShellType, projectile.mDamageMultiplier,
                                         projectile.mWeaponType, projectile.mClassIndex, projectile.mTurretIndex, hitPoint);
        }
        else
        {
            ShipDeckAndTowerCollider deckCollider = mRayCastHits[hit].transform.GetComponent<ShipDeckAndTowerCollider>();
            if (deckCollider)
            {
                deckCollider.OnProjectileHit(projectile.mOwnerShip, projectile.mShellType, projectile.mDamageMultiplier,
                                             projectile.mWeaponType, projectile.mClassIndex, projectile.mTurretIndex, hitPoint);
            }
        }
        GamePlayProjectileHitFXManager.Instance.InstantiateExplosion(hitPoint);
    }

    /// <summary>
    /// Shells hit harder at close range: 1.2 point blank, falling to 0.8 at 5000 units and beyond.
    /// Only the distance decides, so every client computes the same value.
    /// </summary>
    private float GetDamageMultiplier(float distance)
    {
        return Mathf.Lerp(1.2f, 0.8f, Mathf.Clamp01(distance / sDamageFalloffDistance));
    }

    private TurretProjectileData GetProjectileData(Projectile projectile)
    {
        if (!projectile.mOwnerShip)
        {
            return null;
        }
        ShipWeaponSpot spot = projectile.mOwnerShip.GetShipData().GetWeaponClassOptions(projectile.mWeaponType, projectile.mClassIndex).GetSpot(projectile.mTurretIndex);
        return ((TurretInstance)spot.GetCurretWeapon()).GetTurretProjectileData();
    }

    private Projectile GetFromPool()
    {
        if (mPool.Count > 0)
        {
            Projectile projectile = mPool[mPool.Count - 1];
            mPool.RemoveAt(mPool.Count - 1);
            return projectile;
        }
        return new Projectile();
    }

    private bool HasTrails()
    {
        return mTrailsManager != null && mTrailsManager.isActiveAndEnabled;
    }
}
