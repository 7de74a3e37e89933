using System;
using UnityEngine;
using SmartLocalization;

/// <summary>
/// One thing the premium shop sells: a ship (named as in Ships.sShipsName), an item
/// ("ShipRepair", "SpeedIncrease" or "Extinguisher"), or a currency or premium account. Offers put
/// products in placements with a count.
/// </summary>
[Serializable]
public class PremiumShopProduct
{
    [SerializeField] private string mName;
    [SerializeField] private PremiumShopProductType mProductType;
    /// <summary>
    /// Localization key of the name; a ship is named by its ship data instead.
    /// </summary>
    [SerializeField] private string mLocalizationName;
    /// <summary>
    /// A ship without an icon of its own shows its thumbnail.
    /// </summary>
    [SerializeField] private Sprite mIcon;
    /// <summary>
    /// Width over height of the icon.
    /// </summary>
    [SerializeField] private float mRatioSize = 1.0f;

    public string GetName()
    {
        return mName;
    }

    public PremiumShopProductType GetProductType()
    {
        return mProductType;
    }

    public string GetLocalizedName()
    {
        if (mProductType == PremiumShopProductType.Ship)
        {
            return ShipsData.Instance.GetShipData(mName).GetTranslatedFullName();
        }
        return LanguageManager.Instance.GetTextValue(mLocalizationName);
    }

    public Sprite GetIcon()
    {
        if (mIcon == null && mProductType == PremiumShopProductType.Ship)
        {
            return ShipsData.Instance.GetShipData(mName).GetShipThumbnailIcon();
        }
        return mIcon;
    }

    public float GetRatioSize()
    {
        return mRatioSize;
    }
}
