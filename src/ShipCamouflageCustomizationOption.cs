using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// One camouflage of a ship, a child of its ShipCamouflageCustomization; the GameObject name is
/// the camouflage name. Price and product id are set by the ShipCamoSetter tool and serialized.
/// </summary>
public class ShipCamouflageCustomizationOption : MonoBehaviour, IShipCustomizationOption
{
    [SerializeField]
    private Texture mTexture;

    [SerializeField]
    private Sprite mIcon;

    [SerializeField]
    private ShipCustomizationRarityType mRarity;

    [SerializeField]
    private int mStarsCount;

    [SerializeField]
    private Price mPrice;

    [SerializeField]
    private ObscuredString mProductId;

    [SerializeField]
    private List<ShipSpecificationBuff> mBuffList = new List<ShipSpecificationBuff>();

    public string GetName()
    {
        return name;
    }

    /// <summary>
    /// The default camouflage is the one the ship's data names.
    /// </summary>
    public bool IsDefault()
    {
        return GetCustomization().GetDefaultCamouflage() == this;
    }

    public Texture GetTexture()                         { return mTexture; }
    public Sprite GetIcon()                             { return mIcon; }
    public int GetStarsCount()                          { return mStarsCount; }
    public ShipCustomizationRarityType GetRarity()      { return mRarity; }
    public Price GetPrice()                             { return mPrice; }
    public string GetProductId()                        { return mProductId; }
    public List<ShipSpecificationBuff> GetBuffList()    { return mBuffList; }

    public void SetPrice(Price price)                   { mPrice = price; }
    public void SetProductId(string productId)          { mProductId = productId; }

    /// <summary>
    /// The default camouflage is owned by every ship.
    /// </summary>
    public bool IsPurchased(string shipName)
    {
        return IsDefault() || SavedData.Instance.GetBool(SaveKeys.GetShip_CustomizeClassOption_OptionPurchasedStateKey(shipName, ShipCustomizationType.Camouflage, GetName()), false);
    }

    /// <summary>
    /// The camouflage the ship wears: the one chosen, or the default one while the choice names
    /// no camouflage of the ship (as ShipCustomization.SetCamouflage does).
    /// </summary>
    public bool IsUsed(string shipName)
    {
        ShipCamouflageCustomization customization = GetCustomization();
        ShipCamouflageCustomizationOption used = customization.GetCamouflageByName(PlayerShipsState.Instance.GetCustomizeClassOption(shipName, ShipCustomizationType.Camouflage));
        if (used == null)
            used = customization.GetDefaultCamouflage();
        return used == this;
    }

    private ShipCamouflageCustomization GetCustomization()
    {
        return transform.parent.GetComponent<ShipCamouflageCustomization>();
    }
}
