/*
 * One second-gun level: range, damage and reload time stored as ObscuredInt from the CodeStage
 * anti-cheat library, plus a price. The int getters and setters rely on ObscuredInt's implicit
 * conversions to and from int. The helpers copy stats from another level or keep the larger or
 * smaller of each stat, and ShipSecondGunData uses them to build cross-level maxima and minima.
 */
using CodeStage.AntiCheat.ObscuredTypes;

using UnityEngine;


[System.Serializable]
public class ShipSecondGunLevel 
{
    [SerializeField]
    private ObscuredInt mObscuredRange;

    [SerializeField]
    private ObscuredInt mObscuredDamage;

    [SerializeField]
    private ObscuredInt mObscuredReloadTime;

    [SerializeField]
    private Price mPrice;

    #region Data Getters/Setters

    public void SetRange(int value)
    {
        mObscuredRange = value;
    }

    public int GetRange()
    {
        return mObscuredRange;
    }

    public void SetDamage(int value)
    {
        mObscuredDamage = value;
    }

    public int GetDamage()
    {
        return mObscuredDamage;
    }

    public void SetReloadTime(int value)
    {
        mObscuredReloadTime = value;
    }

    public int GetReloadTime()
    {
        return mObscuredReloadTime;
    }

    public void SetPrice(Price price)
    {
        this.mPrice = price;
    }

    public Price GetPrice()
    {
        return this.mPrice;
    }

    #endregion

    #region Helpers

    /// <summary>
    /// Copies only the three stats; the price stays as it was.
    /// </summary>
    public void InitFromOther(ShipSecondGunLevel other)
    {
        mObscuredRange = other.mObscuredRange;
        mObscuredDamage = other.mObscuredDamage;
        mObscuredReloadTime = other.mObscuredReloadTime;
    }

    public void SetMaxFromTwo(ShipSecondGunLevel other)
    {
        // The ObscuredInt values convert to int for Mathf.Max and the result converts back on
        // assignment; each stat is compared on its own.
        mObscuredRange = Mathf.Max(mObscuredRange, other.mObscuredRange);
        mObscuredDamage = Mathf.Max(mObscuredDamage, other.mObscuredDamage);
        mObscuredReloadTime = Mathf.Max(mObscuredReloadTime, other.mObscuredReloadTime);
    }

    public void SetMinFromTwo(ShipSecondGunLevel other)
    {
        // Mirrors the maximum pass, keeping each smaller stat.
        mObscuredRange = Mathf.Min(mObscuredRange, other.mObscuredRange);
        mObscuredDamage = Mathf.Min(mObscuredDamage, other.mObscuredDamage);
        mObscuredReloadTime = Mathf.Min(mObscuredReloadTime, other.mObscuredReloadTime);
    }

    #endregion
}
