/*
 * Describes one weapon mount on a ship: its class options, index, local placement, scale and look
 * direction, plus the weapon object built there. Init must run first, because InstantiateWeapon
 * parents the new object under the class options' transform and places it from the stored pose.
 * SetOutline adds or removes a second copy of the same prefab that carries the outline material
 * and matches the current weapon's pose, so it relies on InstantiateWeapon having run. Both copies
 * are given this spot and the look direction.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class ShipWeaponSpot {

    private ShipWeaponClassOptions mShipWeaponClassOptions;
    /// <summary>
    /// Stored as an ObscuredInt; GetIndex converts it back to int implicitly.
    /// </summary>
    private ObscuredInt mIndex;
    private ShipWeaponSpotLookDirection mLookDirection;
    private Material mOutlineMaterial;
    private Vector3 mPosition;
    private Quaternion mRotation;
    private float mScale;
    private TorpedoSpotActiveSide mTorpedoSpotActiveSide;

    private WeaponInstance mCurrentPrefab;
    private WeaponInstance mCurrentWeapon;
    private WeaponInstance mOutlineWeapon;

    public void Init(ShipWeaponClassOptions weaponClassOptions, int index, ShipWeaponSpotLookDirection lookDirection, Material outlineMaterial, Vector3 position, Quaternion rotation, float scale) {
        mShipWeaponClassOptions = weaponClassOptions;
        mIndex = index;
        mLookDirection = lookDirection;
        mOutlineMaterial = outlineMaterial;
        mPosition = position;
        mRotation = rotation;
        mScale = scale;
    }

    public ShipWeaponClassOptions GetShipWeaponClassOptions() {
        return mShipWeaponClassOptions;
    }

    public int GetIndex() {
        return mIndex;
    }

    public float GetScale() {
        return mScale;
    }

    public void SetTorpedoSpotActiveSide(TorpedoSpotActiveSide torpedoSpotActiveSide) {
        mTorpedoSpotActiveSide = torpedoSpotActiveSide;
    }

    public TorpedoSpotActiveSide GetTorpedoSpotActiveSide() {
        return mTorpedoSpotActiveSide;
    }
    
    public Quaternion GetRotation() {
        return mRotation;
    }

    public WeaponInstance InstantiateWeapon(WeaponInstance prefab, float scale) {
        // Any earlier weapon and its outline copy are destroyed at once, so a spot holds one
        // weapon and at most one outline. Unity's bool test treats objects that are already
        // destroyed as absent.
        if (mCurrentWeapon) {
            Object.DestroyImmediate(mCurrentWeapon.gameObject);
            mCurrentWeapon = null;
        }
        if (mOutlineWeapon) {
            Object.DestroyImmediate(mOutlineWeapon.gameObject);
            mOutlineWeapon = null;
        }

        mCurrentPrefab = prefab;
        mCurrentWeapon = Object.Instantiate(prefab);
        mCurrentWeapon.name = prefab.name;
        // With worldPositionStays false, the position and rotation below are local to the class
        // options' transform.
        mCurrentWeapon.transform.SetParent(mShipWeaponClassOptions.transform, false);
        mCurrentWeapon.transform.localPosition = mPosition;
        mCurrentWeapon.transform.localRotation = mRotation;
        // The final scale multiplies the caller's scale by the spot's scale: scale 2 with mScale
        // 0.5 gives a uniform scale of 1.
        mCurrentWeapon.transform.localScale = Vector3.one * (scale * mScale);
        // The spot is assigned before the look direction, because the FromParent direction reads
        // its rotation back through the spot.
        mCurrentWeapon.SetShipWeaponSpot(this);
        mCurrentWeapon.SetSpotLookDirection(mLookDirection);

        return mCurrentWeapon;
    }

    public void SetOutline(bool value) {
        if (value) {
            // Only one outline copy is made; further true calls keep the existing one.
            if (!mOutlineWeapon) {

                mOutlineWeapon = Object.Instantiate(mCurrentPrefab);
                mOutlineWeapon.name = mCurrentWeapon.GetName();
                mOutlineWeapon.transform.SetParent(mShipWeaponClassOptions.transform, false);
                // The copy takes the current weapon's world pose and reuses the prefab from the
                // last InstantiateWeapon, so both must exist.
                mOutlineWeapon.transform.position = mCurrentWeapon.transform.position;
                mOutlineWeapon.transform.rotation = mCurrentWeapon.transform.rotation;
                mOutlineWeapon.transform.localScale = mCurrentWeapon.transform.localScale;
                mOutlineWeapon.SetShipWeaponSpot(this);
                mOutlineWeapon.SetOutlineMaterial(mOutlineMaterial);
                mOutlineWeapon.SetSpotLookDirection(mLookDirection);
            }
        } else {
            if (mOutlineWeapon) {
                Object.DestroyImmediate(mOutlineWeapon.gameObject);
                mOutlineWeapon = null;
            }
        }
    }

    public WeaponInstance GetCurretWeapon() {
        return mCurrentWeapon;
    }

    public void OnShipDie() {
        // Forwarded only when a weapon exists; the outline copy is left unchanged.
        if (mCurrentWeapon) {
            mCurrentWeapon.OnShipDie();
        }
    }
}
