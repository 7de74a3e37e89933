/*
 * Base for weapon objects mounted on a ship spot. The spot is assigned from outside, and the class
 * options and ship are looked up through it on first request and cached behind separate flags.
 * SetShipWeaponSpot must therefore run before either getter, and later spot changes do not reach
 * the cached values. The virtual hooks do nothing here, and subclasses fill them in.
 */
using UnityEngine;

public abstract class WeaponInstance : MonoBehaviour {

    private ShipWeaponSpot mShipWeaponSpot;
    private ShipWeaponClassOptions mShipWeaponClassOptions;
    private Ship mShip;
    private bool mShipWeaponClassOptionsSet;
    private bool mShipSet;

    protected virtual void Awake() {
    }

    protected virtual void Start() {
    }

    protected virtual void Update() {

    }

    public string GetName() {
        return name;
    }

    public void SetShipWeaponSpot(ShipWeaponSpot weaponSpot) {
        mShipWeaponSpot = weaponSpot;
    }

    public ShipWeaponSpot GetSpot() {
        return mShipWeaponSpot;
    }

    public ShipWeaponClassOptions GetWeaponClassOptions() {
        if (!mShipWeaponClassOptionsSet) {
            mShipWeaponClassOptionsSet = true;
            mShipWeaponClassOptions = GetSpot().GetShipWeaponClassOptions();
        }
        return mShipWeaponClassOptions;
    }

    public Ship GetShip() {
        if (!mShipSet) {
            mShipSet = true;
            mShip = GetWeaponClassOptions().GetShipData().GetShip();
        }
        return mShip;
    }

    public abstract void SetOutlineMaterial(Material mat);

    public virtual void SetSpotLookDirection(ShipWeaponSpotLookDirection direction) { 
    }

    public virtual void OnShipDie() {
    }

    public virtual void SetDestroyedMaterial(Material mat) { 
    }

    public virtual Material GetDestroyedMaterial() {
        // Null unless a subclass overrides it.
        return null;
    }
}
