/*
 * Stores one interceptor level's HP, speed and damage as ObscuredInt values, which convert
 * implicitly to and from int at each getter and setter, plus a price. InitFromOther and the
 * SetMaxFromTwo/SetMinFromTwo pair let a caller seed a copy from one level and then fold further
 * levels into it stat by stat.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

[System.Serializable]
public class ShipInterceptorLevel
{
    /// <summary>
    /// Getter.
    /// </summary>
    [SerializeField]
    private ObscuredInt mObscuredHP;

    /// <summary>
    /// Getter.
    /// </summary>
    [SerializeField]
    private ObscuredInt mObscuredSpeed;

    /// <summary>
    /// Getter.
    /// </summary>
    [SerializeField]
    private ObscuredInt mObscuredDamage;

    /// <summary>
    /// Getter.
    /// </summary>
    [SerializeField]
    private Price mPrice;

    public void SetHP(int value)
    {
        mObscuredHP = value;
    }

    public int GetHP()
    {
        return mObscuredHP;
    }

    public void SetSpeed(int value)
    {
        mObscuredSpeed = value;
    }

    public int GetSpeed()
    {
        return mObscuredSpeed;
    }

    public void SetDamage(int value)
    {
        mObscuredDamage = value;
    }

    public int GetDamage()
    {
        return mObscuredDamage;
    }

    public void SetPrice(Price price)
    {
        mPrice = price;
    }

    public Price GetPrice()
    {
        return mPrice;
    }

    public void InitFromOther(ShipInterceptorLevel other)
    {
        // Copies only the three stats; mPrice is not touched, so an aggregate built this way keeps
        // whatever price it already held.
        mObscuredHP = other.mObscuredHP;
        mObscuredSpeed = other.mObscuredSpeed;
        mObscuredDamage = other.mObscuredDamage;
    }

    public void SetMaxFromTwo(ShipInterceptorLevel other)
    {
        // Mathf.Max works on the ints that the obscured values convert to, and the result is
        // stored back as an ObscuredInt.
        mObscuredHP = Mathf.Max(mObscuredHP, other.mObscuredHP);
        mObscuredSpeed = Mathf.Max(mObscuredSpeed, other.mObscuredSpeed);
        mObscuredDamage = Mathf.Max(mObscuredDamage, other.mObscuredDamage);
    }

    public void SetMinFromTwo(ShipInterceptorLevel other)
    {
        mObscuredHP = Mathf.Min(mObscuredHP, other.mObscuredHP);
        mObscuredSpeed = Mathf.Min(mObscuredSpeed, other.mObscuredSpeed);
        mObscuredDamage = Mathf.Min(mObscuredDamage, other.mObscuredDamage);
    }
}
