using System;
using UnityEngine;
using SmartLocalization;

/// <summary>
/// A product of an offer and how many of it the offer gives; for a premium account the count is
/// days.
/// </summary>
[Serializable]
public class PremiumShopProductPlacement
{
    [SerializeField] private string mProductName;
    [SerializeField] private int mCount = 1;

    public string GetProductName()
    {
        return mProductName;
    }

    public int GetCount()
    {
        return mCount;
    }

    /// <summary>
    /// A ship shows no count, premium days show "30 DAYS", the rest "+500".
    /// </summary>
    public string GetCountString()
    {
        switch (PremiumShop.Instance.GetProduct(mProductName).GetProductType())
        {
            case PremiumShopProductType.Ship:
                return string.Empty;
            case PremiumShopProductType.PremiumAccount:
                return mCount + " " + LanguageManager.Instance.GetTextValue("Days").ToUpper();
            default:
                return "+" + StringUtils.GetFormatedInt(mCount);
        }
    }
}
