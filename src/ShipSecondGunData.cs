/*
 * Second-gun weapon data holding a gun type, a damage multiplier and an array of per-level stats.
 * Callers read a level by index, clamped to the array's range, or take per-stat maxima and minima
 * across all levels. The debug region replaces or grows the level array in place.
 */
using UnityEngine;

public class ShipSecondGunData : ShipWeaponData
{
    [SerializeField]
    private ShipSecondGunType mType;

    [SerializeField]
    private ShipSecondGunLevel[] mLevels;

    [SerializeField]
    private float mDamageMultiplier = 1;

    public ShipSecondGunType GetGunType()
    {
        return mType;
    }

    public float GetDamageMultiplier()
    {
        return mDamageMultiplier;
    }

    public ShipSecondGunLevel GetLevel(int level)
    {
        // Out-of-range indices snap to the nearest level: with three levels, 7 reads index 2 and
        // -1 reads index 0. With no levels the index is still invalid and the lookup throws.
        level = Mathf.Clamp(level, 0, mLevels.Length - 1);
        return mLevels[level];
    }

    /// <summary>
    /// Each stat is maximised on its own, so the result can mix levels: ranges 100 and 150 with
    /// damages 20 and 15 give range 150, damage 20. Needs at least one level; the price is not
    /// carried over.
    /// </summary>
    public ShipSecondGunLevel GetMaxLevelsData()
    {
        ShipSecondGunLevel maxLevels = new ShipSecondGunLevel();
        maxLevels.InitFromOther(mLevels[0]);

        for (int i = 1; i < mLevels.Length; ++i)
        {
            maxLevels.SetMaxFromTwo(mLevels[i]);
        }

        return maxLevels;
    }

    /// <summary>
    /// Same as the maximum pass but keeping the smaller value of each stat.
    /// </summary>
    public ShipSecondGunLevel GetMinLevelsData()
    {
        ShipSecondGunLevel minLevels = new ShipSecondGunLevel();
        minLevels.InitFromOther(mLevels[0]);

        for (int i = 1; i < mLevels.Length; ++i)
        {
            minLevels.SetMinFromTwo(mLevels[i]);
        }

        return minLevels;
    }

    #region implemented abstract members of BaseCustomizationData

    public override int LevelsCount()
    {
        return mLevels.Length;
    }

    #endregion

    #region implemented abstract members of ShipWeaponData

    public override ShipWeaponType GetWeaponType()
    {
        return ShipWeaponType.SecondGun;
    }

    #endregion

    #region Debug

    public void Clear()
    {
        this.mLevels = new ShipSecondGunLevel[0];
    }

    /// <summary>
    /// Needs at least one level, since the first is read before the array is replaced.
    /// </summary>
    public void ClearAllButFirst()
    {
        ShipSecondGunLevel first = mLevels[0];
        mLevels = new ShipSecondGunLevel[1];
        mLevels[0] = first;
    }

    /// <summary>
    /// Copies into a new array one slot longer and appends the level at the end.
    /// </summary>
    public void AddLevel(ShipSecondGunLevel level)
    {
        ShipSecondGunLevel[] array = new ShipSecondGunLevel[mLevels.Length + 1];

        for (int i = 0; i < mLevels.Length; i++) 
        {
            array[i] = mLevels[i];
        }

        array[array.Length - 1] = level;
        mLevels = array;
    }

    #endregion
}
