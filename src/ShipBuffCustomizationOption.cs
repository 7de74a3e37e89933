using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// One flag or signal of a ship, a child of its customization node; the GameObject name is the
/// option's name. Price, rarity, stars and buffs are set by the setter tools and serialized.
/// </summary>
public abstract class ShipBuffCustomizationOption : MonoBehaviour, IShipCustomizationOption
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
    /// The default option is the plain one: the ship shows nothing for it.
    /// </summary>
    public bool IsDefault()
    {
        return GetName() == Constants.sDefault;
    }

    public Texture GetTexture()                         { return mTexture; }
    public Sprite GetIcon()                             { return mIcon; }
    public int GetStarsCount()                          { return mStarsCount; }
    public ShipCustomizationRarityType GetRarity()      { return mRarity; }
    public Price GetPrice()                             { return mPrice; }
    public string GetProductId()                        { return mProductId; }
    public List<ShipSpecificationBuff> GetBuffList()    { return mBuffList; }

    public void SetStarsCount(int starsCount)                       { mStarsCount = starsCount; }
    public void SetRarity(ShipCustomizationRarityType rarity)       { mRarity = rarity; }
    public void SetPrice(Price price)                               { mPrice = price; }
    public void SetBuffList(List<ShipSpecificationBuff> buffList)   { mBuffList = buffList; }

    /// <summary>
    /// The default option is owned by every ship.
    /// </summary>
    public bool IsPurchased(string shipName)
    {
        return IsDefault() || SavedData.Instance.GetBool(SaveKeys.GetShip_CustomizeClassOption_OptionPurchasedStateKey(shipName, GetCustomizationType(), GetName()), false);
    }

    public bool IsUsed(string shipName)
    {
        return PlayerShipsState.Instance.GetCustomizeClassOption(shipName, GetCustomizationType()) == GetName();
    }

    protected abstract ShipCustomizationType GetCustomizationType();
}
