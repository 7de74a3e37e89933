/*
 * Stores carrier-warplane stats per upgrade level: HP, torpedo damage, bomb damage, reload time
 * and price. The numbers are held in ObscuredInt from the Anti-Cheat Toolkit, which keeps values
 * masked in memory and converts implicitly to and from int. ShipCarrierWarplaneData keeps the
 * ordered level array and clamps lookups into range. It can also build a per-field maximum or
 * minimum across all levels, and clear or grow the array one level at a time.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using UnityEngine;


/// <summary>
/// Serializable so the level array is stored with the weapon asset.
/// </summary>
[Serializable]
public class ShipCarrierWarplaneLevel
{
    [SerializeField]
    private ObscuredInt mObscuredHP;

    [SerializeField]
    private ObscuredInt mObscuredTorpedoDamage;

    [SerializeField]
    private ObscuredInt mObscuredBombDamage;

    [SerializeField]
    private ObscuredInt mObscuredReloadTime;

    [SerializeField]
    Price mPrice;

    public void SetHP(int value) { mObscuredHP = value; }
    public int GetHP() { return mObscuredHP; }

    public void SetTorpedoDamage(int value) { mObscuredTorpedoDamage = value; }
    public int GetTorpedoDamage() { return mObscuredTorpedoDamage; }

    public void SetBombDamage(int value) { mObscuredBombDamage = value; }
    public int GetBombDamage() { return mObscuredBombDamage; }

    public void SetReloadTime(int value) { mObscuredReloadTime = value; }
    public int GetReloadTime() { return mObscuredReloadTime; }

    public void SetPrice(Price price) { mPrice = price; }
    public Price GetPrice() { return mPrice; }

    /// <summary>
    /// Copies the four stat fields but leaves mPrice as it was, so a fresh object built this way
    /// has no price set.
    /// </summary>
    public void InitFromOther(ShipCarrierWarplaneLevel other)
    {
        mObscuredHP = other.mObscuredHP;
        mObscuredTorpedoDamage = other.mObscuredTorpedoDamage;
        mObscuredBombDamage = other.mObscuredBombDamage;
        mObscuredReloadTime = other.mObscuredReloadTime;
    }

    /// <summary>
    /// Each field is taken independently; HP 100 and 120 with reload 30 and 25 give HP 120 and
    /// reload 30, a mix that may match no single level.
    /// </summary>
    public void SetMaxFromTwo(ShipCarrierWarplaneLevel other)
    {
        mObscuredHP = Mathf.Max(mObscuredHP, other.mObscuredHP);
        mObscuredTorpedoDamage = Mathf.Max(mObscuredTorpedoDamage, other.mObscuredTorpedoDamage);
        mObscuredBombDamage = Mathf.Max(mObscuredBombDamage, other.mObscuredBombDamage);
        mObscuredReloadTime = Mathf.Max(mObscuredReloadTime, other.mObscuredReloadTime);
    }

    public void SetMinFromTwo(ShipCarrierWarplaneLevel other)
    {
        mObscuredHP = Mathf.Min(mObscuredHP, other.mObscuredHP);
        mObscuredTorpedoDamage = Mathf.Min(mObscuredTorpedoDamage, other.mObscuredTorpedoDamage);
        mObscuredBombDamage = Mathf.Min(mObscuredBombDamage, other.mObscuredBombDamage);
        mObscuredReloadTime = Mathf.Min(mObscuredReloadTime, other.mObscuredReloadTime);
    }
}

public class ShipCarrierWarplaneData : ShipWeaponData
{
    [SerializeField]
    private ShipCarrierWarplaneLevel[] mLevels;

    /// <summary>
    /// With three levels, 5 becomes index 2 and -1 becomes 0; with no levels the lookup throws.
    /// </summary>
    public ShipCarrierWarplaneLevel GetLevel(int level)
    {
        level = Mathf.Clamp(level, 0, mLevels.Length - 1);
        return mLevels[level];
    }

    /// <summary>
    /// Starts from a copy of level 0 so no stored level is altered; needs at least one level.
    /// </summary>
    public ShipCarrierWarplaneLevel GetMaxLevelsData()
    {
        ShipCarrierWarplaneLevel result = new ShipCarrierWarplaneLevel();
        result.InitFromOther(mLevels[0]);
        for (int i = 1; i < mLevels.Length; ++i)
        {
            result.SetMaxFromTwo(mLevels[i]);
        }
        return result;
    }

    public ShipCarrierWarplaneLevel GetMinLevelsData()
    {
        ShipCarrierWarplaneLevel result = new ShipCarrierWarplaneLevel();
        result.InitFromOther(mLevels[0]);
        for (int i = 1; i < mLevels.Length; ++i)
        {
            result.SetMinFromTwo(mLevels[i]);
        }
        return result;
    }

    public override int LevelsCount()
    {
        return mLevels.Length;
    }

    public override ShipWeaponType GetWeaponType()
    {
        return ShipWeaponType.CarrierWarplane;
    }

    /// <summary>
    /// After this, GetLevel, the min and max builders and ClearAllButFirst throw until a level is
    /// added.
    /// </summary>
    public void Clear()
    {
        mLevels = new ShipCarrierWarplaneLevel[0];
    }

    /// <summary>
    /// Keeps the same level-0 object, not a copy.
    /// </summary>
    public void ClearAllButFirst()
    {
        ShipCarrierWarplaneLevel first = mLevels[0];
        mLevels = new ShipCarrierWarplaneLevel[1];
        mLevels[0] = first;
    }

    /// <summary>
    /// Copies into an array one longer and appends at the end, so a level's index is the order in
    /// which it was added.
    /// </summary>
    public void AddLevel(ShipCarrierWarplaneLevel level)
    {
        ShipCarrierWarplaneLevel[] resultLevels = new ShipCarrierWarplaneLevel[mLevels.Length + 1];
        for (int i = 0; i < mLevels.Length; ++i)
        {
            resultLevels[i] = mLevels[i];
        }
        resultLevels[resultLevels.Length - 1] = level;
        mLevels = resultLevels;
    }
}
