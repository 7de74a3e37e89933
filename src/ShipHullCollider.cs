/*
 * Passes hits on a ship's hull collider to the Ship component on its parent, which Start looks up.
 * Projectile hits pass false for the extra flag where the deck and tower collider passes true.
 * Torpedo, warplane torpedo and bomb hits are passed on unchanged.
 */
using UnityEngine;

public class ShipHullCollider : MonoBehaviour {

  private Ship mShip;


  void Start() {
    this.mShip = transform.parent.GetComponent<Ship>();
  }

  public void OnProjectileHit(Ship ownerShip, ShellType shellType, float damageMultiplier, ShipWeaponType weaponType, int classIndex, int turretIndex, Vector3 worldPoint) {
    this.mShip.OnProjectileHit(ownerShip, shellType, damageMultiplier, weaponType, classIndex, turretIndex, false, worldPoint);
  }

  public void OnTorpedoHit(Ship ownerShip, int classIndex, int torpedoIndex, Vector3 worldPoint) {
    this.mShip.OnTorpedoHit(ownerShip, classIndex, torpedoIndex, worldPoint);
  }

  public void OnWarplaneTorpedoHit(Ship ownerShip, Vector3 worldPoint) {
    this.mShip.OnWarplaneTorpedoHit(ownerShip, worldPoint);
  }

  public void OnWarplaneBombHit(Ship ownerShip, Vector3 worldPoint) {
    this.mShip.OnWarplaneBombHit(ownerShip, worldPoint);
  }

  public Ship GetShip() {
    return mShip;
  }
}
