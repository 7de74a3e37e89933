/*
 * Records the lowest and highest Y angle seen for each turret, keyed by ship name, weapon type,
 * weapon class index and spot. Data is loaded with BinaryFormatter from a bundled resource when
 * Instance is first read. SetTurretConstraints widens the stored range and the reset methods clear
 * it. Any change sets a dirty flag, and the next Update writes the whole table to a file under
 * persistentDataPath.
 */
using Boomlagoon.JSON;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public class ShipWeaponConstraints : MonoBehaviour
{
    private static ShipWeaponConstraints sInstance;
    [NonSerialized]
    private Dictionary<string, TurretClass[]> mMainGuns;
    [NonSerialized]
    private Dictionary<string, TurretClass[]> mSecondGuns;
    /// <summary>
    /// Dirty flag: many edits in one frame lead to a single Save on the next Update.
    /// </summary>
    [NonSerialized]
    private bool mChanged;

    /// <summary>
    /// The stream holds an int version followed by the main-gun and then the second-gun dictionary,
    /// the same order Save writes. The version must be read to reach the dictionaries.
    /// </summary>
    private void Load()
    {
        TextAsset asset = Resources.Load<TextAsset>("WeaponConstraints");
        MemoryStream serializationStream = new MemoryStream(asset.bytes);
        BinaryFormatter formatter = new BinaryFormatter();
        int version = (int) formatter.Deserialize(serializationStream);
        this.mMainGuns = (Dictionary<string, TurretClass[]>) formatter.Deserialize(serializationStream);
        this.mSecondGuns = (Dictionary<string, TurretClass[]>) formatter.Deserialize(serializationStream);
    }

    /// <summary>
    /// Dictionary.Remove ignores unknown names, so resetting a ship with no data still triggers a
    /// save.
    /// </summary>
    public void ResetDataForShip(string shipName)
    {
        this.mMainGuns.Remove(shipName);
        this.mSecondGuns.Remove(shipName);
        this.mChanged = true;
    }

    /// <summary>
    /// The ship, class and spot must already exist or the lookups throw. After a reset the spot
    /// holds [0,0] and is no longer new, so a later angle of 10 widens it to [0,10] rather than
    /// starting fresh.
    /// </summary>
    public void ResetDataForSpot(string shipName, ShipWeaponType weaponType, int index, int spot)
    {
        if (weaponType == ShipWeaponType.MainGun)
        {
            this.mMainGuns[shipName][index].mSpots[spot].Reset();
        }
        else if (weaponType == ShipWeaponType.SecondGun)
        {
            this.mSecondGuns[shipName][index].mSpots[spot].Reset();
        }
        else
        {
            CSLog.ThrowException("Wrong weapon type:" + ((int) weaponType));
        }
        this.mChanged = true;
    }

    /// <summary>
    /// Empties the spot list. The next SetTurretConstraints for any spot of this class regrows the
    /// list and starts that spot fresh.
    /// </summary>
    public void ResetDataForWeaponClass(string shipName, ShipWeaponType weaponType, int index)
    {
        if (weaponType == ShipWeaponType.MainGun)
        {
            this.mMainGuns[shipName][index].mSpots = new TurretData[0];
        }
        else if (weaponType == ShipWeaponType.SecondGun)
        {
            this.mSecondGuns[shipName][index].mSpots = new TurretData[0];
        }
        else
        {
            CSLog.ThrowException("Wrong weapon type:" + ((int) weaponType));
        }
        this.mChanged = true;
    }

    private void Save()
    {
        // File.Create replaces any earlier file. The version written is 1.
        using (FileStream stream = File.Create(Application.persistentDataPath + "/WeaponConstraints.bytes"))
        {
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Serialize(stream, 1);
            formatter.Serialize(stream, this.mMainGuns);
            formatter.Serialize(stream, this.mSecondGuns);
        }
    }

    /// <summary>
    /// The indexes must exist in the loaded data, or the dictionary and array lookups throw.
    /// </summary>
    public void GetContraints(ShipWeaponType weaponType, string shipName, int index, int spot, out float minY, out float maxY)
    {
        TurretData data = null;
        if (weaponType == ShipWeaponType.MainGun)
        {
            data = this.mMainGuns[shipName][index].mSpots[spot];
        }
        else if (weaponType == ShipWeaponType.SecondGun)
        {
            data = this.mSecondGuns[shipName][index].mSpots[spot];
        }
        else
        {
            CSLog.ThrowException("Wrong weapon type:" + ((int) weaponType));
        }
        minY = data.mMinY;
        maxY = data.mMaxY;
    }

    public void SetTurretConstraints(ShipWeaponType weaponType, string shipName, int index, int spot, float angle)
    {
        Dictionary<string, TurretClass[]> gunsByShip = null;
        if (weaponType == ShipWeaponType.MainGun)
        {
            gunsByShip = this.mMainGuns;
        }
        else if (weaponType == ShipWeaponType.SecondGun)
        {
            gunsByShip = this.mSecondGuns;
        }
        else
        {
            CSLog.ThrowException("Wrong weapon type:" + ((int) weaponType));
        }
        // isNewSpot becomes true whenever any level of the path had to be created, so the first
        // angle sets both bounds.
        bool isNewSpot = false;
        if (!gunsByShip.ContainsKey(shipName))
        {
            gunsByShip[shipName] = new TurretClass[0];
            isNewSpot = true;
        }
        if (index >= gunsByShip[shipName].Length)
        {
            TurretClass[] oldClasses = gunsByShip[shipName];
            // Grows the array to index + 1, keeping existing classes and filling the gaps. A
            // length of 1 with index 3 gives four entries, the last three new.
            gunsByShip[shipName] = new TurretClass[index + 1];
            for (int i = 0; i < gunsByShip[shipName].Length; i++)
            {
                gunsByShip[shipName][i] = (i >= oldClasses.Length) ? new TurretClass() : oldClasses[i];
            }
            isNewSpot = true;
        }
        if (spot >= gunsByShip[shipName][index].mSpots.Length)
        {
            TurretData[] oldSpots = gunsByShip[shipName][index].mSpots;
            TurretData[] newSpots = new TurretData[spot + 1];
            for (int j = 0; j < newSpots.Length; j++)
            {
                newSpots[j] = (j >= oldSpots.Length) ? new TurretData() : oldSpots[j];
            }
            gunsByShip[shipName][index].mSpots = newSpots;
            isNewSpot = true;
        }
        TurretData data = gunsByShip[shipName][index].mSpots[spot];
        // A new spot recorded at 5 becomes [5,5]. An angle of -3 then gives [-3,5]. An angle of 2
        // changes nothing and leaves mChanged as it was.
        if (isNewSpot)
        {
            data.mMinY = angle;
            data.mMaxY = angle;
            this.mChanged = true;
        }
        else if (angle < data.mMinY)
        {
            data.mMinY = angle;
            this.mChanged = true;
        }
        else if (angle > data.mMaxY)
        {
            data.mMaxY = angle;
            this.mChanged = true;
        }
    }

    private void Update()
    {
        if (this.mChanged)
        {
            this.mChanged = false;
            this.Save();
        }
    }

    /// <summary>
    /// The first access creates a persistent GameObject and loads the resource, so all callers
    /// share one table.
    /// </summary>
    public static ShipWeaponConstraints Instance
    {
        get
        {
            if (sInstance == null)
            {
                GameObject target = new GameObject(typeof(ShipWeaponConstraints).Name);
                sInstance = target.AddComponent<ShipWeaponConstraints>();
                sInstance.Load();
                UnityEngine.Object.DontDestroyOnLoad(target);
            }
            return sInstance;
        }
    }

    /// <summary>
    /// Marked Serializable because BinaryFormatter writes these nested types along with the
    /// dictionaries.
    /// </summary>
    [Serializable]
    private class TurretClass
    {
        public ShipWeaponConstraints.TurretData[] mSpots = new ShipWeaponConstraints.TurretData[0];
    }

    [Serializable]
    private class TurretData
    {
        public float mMinY;
        public float mMaxY;

        public void Reset()
        {
            this.mMinY = 0f;
            this.mMaxY = 0f;
        }
    }
}
