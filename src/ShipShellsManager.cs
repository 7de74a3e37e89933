/*
 * Tracks the ship's shell stock per shell type and which type is active, and resets or pauses
 * reloading on the main-gun turrets. Init must run first: it stores the ship and seeds a count for
 * each type returned by ShellTypeMethods.GetAllShellTypes, and the count methods rely on those
 * keys.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShipShellsManager {
    private Ship mShip;

    private ShellType mActiveShellType;
    /// <summary>
    /// Keyed by the integer value of ShellType; a type without an entry throws KeyNotFoundException
    /// on read, including inside SpendShells.
    /// </summary>
    private Dictionary<int, int> mShellsCountByType = new Dictionary<int, int>();

    public void Init(Ship ship, ShipInitialShells shells) {
        mShip = ship;
        mActiveShellType = shells.ActiveShellType();
        foreach(ShellType st in ShellTypeMethods.GetAllShellTypes()) {
            mShellsCountByType[(int)st] = shells.GetShellsCount(st);
        }
    }

    public void SetShellsCountForEachType(int count) {
        foreach(ShellType st in ShellTypeMethods.GetAllShellTypes()) {
            mShellsCountByType[(int)st] = count;
        }
    }

    public void SetActiveShellType(ShellType shellType) {
        mActiveShellType = shellType;
    }

    public ShellType ActiveShellType() {
        return mActiveShellType;
    }

    public void SpendShells(ShellType shellType, int count) {
        // Subtracts as given; nothing here stops a count from going below zero.
        mShellsCountByType[(int)shellType] -= count;
    }

    public void SpendActiveShells(int count) {
        mShellsCountByType[(int)ActiveShellType()] -= count;
    }

    public int GetShellsCount(ShellType shellType) {
        return mShellsCountByType[(int)shellType];
    }

    public int GetActiveShellsCount() {
        return mShellsCountByType[(int)ActiveShellType()];
    }

    public void ReloadTurrets(ShipWeaponType weaponType) {
        if(weaponType == ShipWeaponType.MainGun) {
            ShipData sd = mShip.GetShipData();
            // Visits every spot of every main-gun class in the ship data; each spot's current
            // weapon is cast to TurretInstance, so a spot holding another weapon kind throws
            // InvalidCastException.
            for(int i = 0; i < sd.WeaponClassOptionsCount(weaponType); i++) {
                ShipWeaponClassOptions weaponClass = sd.GetWeaponClassOptions(weaponType, i);
                for(int j = 0; j < weaponClass.SpotsCount(); j++) {
                    ShipWeaponSpot spot = weaponClass.GetSpot(j);
                    TurretInstance turret = (TurretInstance)spot.GetCurretWeapon();
                    turret.ResetReloadTime();
                }
            }
        } else {
            // Weapon types other than the main gun are passed to CSLog.ThrowException.
            CSLog.ThrowException("Invalid weapon type:" + weaponType);
        }
    }

    public void SetTurretsReloadActive(ShipWeaponType weaponType, bool state) {
        if(weaponType == ShipWeaponType.MainGun) {
            ShipData sd = mShip.GetShipData();
            for(int i = 0; i < sd.WeaponClassOptionsCount(weaponType); i++) {
                ShipWeaponClassOptions weaponClass = sd.GetWeaponClassOptions(weaponType, i);
                for(int j = 0; j < weaponClass.SpotsCount(); j++) {
                    ShipWeaponSpot spot = weaponClass.GetSpot(j);
                    TurretInstance turret = (TurretInstance)spot.GetCurretWeapon();
                    turret.SetReloadingActive(state);
                }
            }
        } else {
            CSLog.ThrowException("Invalid weapon type:" + weaponType);
        }
    }
}
