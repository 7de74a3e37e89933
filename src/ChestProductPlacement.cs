using System;
using UnityEngine;
using SmartLocalization;

/// <summary>
/// A prize a chest can give and its drop weight: a ship (named as in Ships.sShipsName), an item
/// ("ShipRepair", "SpeedIncrease" or "Extinguisher"), a currency, or premium account days.
/// </summary>
[Serializable]
public class ChestProductPlacement
{
    [SerializeField] private ChestProductType mProductType;
    [SerializeField] private ChestProductRarity mRarity;
    [SerializeField] private string mName;
    [SerializeField] private int mCount = 1;
    /// <summary>
    /// A prize of weight 2 drops twice as often as one of weight 1.
    /// </summary>
    [SerializeField] private int mWeight = 1;
    /// <summary>
    /// A ship without an icon of its own shows its thumbnail.
    /// </summary>
    [SerializeField] private Sprite mIcon;

    public ChestProductType GetProductType()
    {
        return mProductType;
    }

    public ChestProductRarity GetRarity()
    {
        return mRarity;
    }

    public string GetName()
    {
        return mName;
    }

    public int GetCount()
    {
        return mCount;
    }

    public int GetWeight()
    {
        return mWeight;
    }

    public Sprite GetIcon()
    {
        if (mIcon == null && mProductType == ChestProductType.Ship)
        {
            return ShipsData.Instance.GetShipData(mName).GetShipThumbnailIcon();
        }
        return mIcon;
    }

    /// <summary>
    /// A ship by its ship data, an item by its name as key, a currency by its type name
    /// ("Dollars", "Gold", "Platinum", "PremiumAccount").
    /// </summary>
    public string GetLocalizedName()
    {
        switch (mProductType)
        {
            case ChestProductType.Ship:
                return ShipsData.Instance.GetShipData(mName).GetTranslatedFullName();
            case ChestProductType.Items:
                return LanguageManager.Instance.GetTextValue(mName);
            default:
                // The two enums list the same kinds in the same order.
                return LanguageManager.Instance.GetTextValue(((PremiumShopProductType)(int)mProductType).AsString());
        }
    }
}
