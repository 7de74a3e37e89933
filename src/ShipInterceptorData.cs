/*
 * Holds the serialized per-level interceptor stats for one interceptor weapon and answers lookups
 * on them. It offers a clamped level fetch, a level count, and stat-wise maximum and minimum
 * aggregates built by folding every level into a fresh ShipInterceptorLevel. Clear,
 * ClearAllButFirst and AddLevel rebuild the array, and the lookups assume at least one level is
 * present.
 */
using UnityEngine;

public class ShipInterceptorData : ShipWeaponData
{
    [SerializeField]
    private ShipInterceptorLevel[] mLevels;

    //-------------------------------------------------
    // Getters.
    //-------------------------------------------------

    public ShipInterceptorLevel GetLevel(int level)
    {
        // Out-of-range levels snap to the ends: with 3 levels, -1 reads index 0 and 7 reads index
        // 2.
        level = Mathf.Clamp(level, 0, mLevels.Length - 1);
        return mLevels[level];
    }

    //-------------------------------------------------
    // Custom methods.
    //-------------------------------------------------

    public ShipInterceptorLevel GetMaxLevelsData()
    {
        // Each stat is folded independently, so levels (HP 100, speed 20) and (HP 80, speed 30)
        // yield (100, 30), a mix that no single level has.
        ShipInterceptorLevel ret = new ShipInterceptorLevel();
        ret.InitFromOther(mLevels[0]);

        for (int i = 1; i < mLevels.Length; ++i)
        {
            ret.SetMaxFromTwo(mLevels[i]);
        }

        return ret;
    }

    public ShipInterceptorLevel GetMinLevelsData()
    {
        ShipInterceptorLevel ret = new ShipInterceptorLevel();
        ret.InitFromOther(mLevels[0]);

        for (int i = 1; i < mLevels.Length; ++i)
        {
            ret.SetMinFromTwo(mLevels[i]);
        }

        return ret;
    }

    //-------------------------------------------------
    // Override methods.
    //-------------------------------------------------

    public override int LevelsCount()
    {
        return mLevels.Length;
    }

    public override ShipWeaponType GetWeaponType()
    {
        return ShipWeaponType.Interceptor;
    }

    //-------------------------------------------------
    // Methods used during compilation.
    //-------------------------------------------------

    public void Clear()
    {
        mLevels = new ShipInterceptorLevel[0];
    }

    public void ClearAllButFirst()
    {
        // Requires at least one level, because index 0 is read before the array is replaced.
        ShipInterceptorLevel level = mLevels[0];
        mLevels = new ShipInterceptorLevel[1];
        mLevels[0] = level;
    }

    public void AddLevel(ShipInterceptorLevel level)
    {
        // Grows by one per call and copies every existing entry, so each call replaces the
        // previous array with a longer one.
        ShipInterceptorLevel[] newLevels = new ShipInterceptorLevel[mLevels.Length + 1];
        for (int i = 0; i < mLevels.Length; ++i)
        {
            newLevels[i] = mLevels[i];
        }

        newLevels[newLevels.Length - 1] = level;

        mLevels = newLevels;
    }
}
