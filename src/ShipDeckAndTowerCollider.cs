/*
 * Passes hits on a ship's deck and tower collider to the Ship component on its parent, which Start
 * looks up. Projectile hits pass true for the extra flag where the hull collider passes false.
 * Torpedo, warplane torpedo and bomb hits are passed on unchanged.
 */
using UnityEngine;

public class ShipDeckAndTowerCollider : MonoBehaviour {

  private Ship mShip;


  void Start() {
    this.mShip = transform.parent.GetComponent<Ship>();
  }

  public void OnProjectileHit(Ship ownerShip, ShellType shellType, float damageMultiplier, ShipWeaponType weaponType, int classIndex, int turretIndex, Vector3 worldPoint) {
    this.mShip.OnProjectileHit(ownerShip, shellType, damageMultiplier, weaponType, classIndex, turretIndex, true, worldPoint);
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
