using UnityEngine;

/// <summary>
/// Base of the weapon option data (main gun, second gun, torpedo, interceptor, carrier warplane).
/// Each option is a child of a weapon class's "Options" node; its GameObject name is the option
/// name, which also names its weapon prefab in Resources. Exactly one option of a class is owned
/// by default.
/// </summary>
public abstract class ShipWeaponData : MonoBehaviour
{
    [SerializeField]
    private bool mIsPurchasedByDefault = false;

    [SerializeField]
    private float mScale = 1f;

    public abstract int LevelsCount();
    public abstract ShipWeaponType GetWeaponType();

    public string GetName()
    {
        return name;
    }

    public bool IsPurchasedByDefault()
    {
        return mIsPurchasedByDefault;
    }

    /// <summary>
    /// Scale of the weapon model on its spots.
    /// </summary>
    public float GetScale()
    {
        return mScale;
    }

    /// <summary>
    /// Price of a level, read from the level data of the option's own type. The level is clamped
    /// by the GetLevel of each type.
    /// </summary>
    public Price GetLevelPrice(int level)
    {
        switch (GetWeaponType())
        {
            case ShipWeaponType.MainGun:
                return ((ShipMainGunData)this).GetLevel(level).GetPrice();
            case ShipWeaponType.SecondGun:
                return ((ShipSecondGunData)this).GetLevel(level).GetPrice();
            case ShipWeaponType.Torpedo:
                return ((ShipTorpedoData)this).GetLevel(level).GetPrice();
            case ShipWeaponType.CarrierWarplane:
                return ((ShipCarrierWarplaneData)this).GetLevel(level).GetPrice();
            case ShipWeaponType.Interceptor:
                return ((ShipInterceptorData)this).GetLevel(level).GetPrice();
            default:
                CSLog.ThrowException("Wrong weapon type:" + (int)GetWeaponType());
                return null;
        }
    }
}
