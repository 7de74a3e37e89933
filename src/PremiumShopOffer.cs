using System;
using System.Collections.Generic;
using UnityEngine;
using SmartLocalization;

/// <summary>
/// An offer of the premium shop: a store product (for example "offer_dunkerque") that gives its
/// placements, then runs its commands (see PremiumShopCommandList). The first placement is the main
/// product.
/// </summary>
[Serializable]
public class PremiumShopOffer
{
    [SerializeField] private string mName;
    [SerializeField] private string mProductId;
    [SerializeField] private string mLocalizationName;
    [SerializeField] private string mLocalizationDescription;
    [SerializeField] private bool mEnableDescription;
    [SerializeField] private Sprite mIcon;
    [SerializeField] private PremiumShopProductType mSaleType;
    [SerializeField] private PremiumShopProductRarity mRarity;
    [SerializeField] private List<PremiumShopProductPlacement> mProductPlacements = new List<PremiumShopProductPlacement>();
    [SerializeField] private List<string> mCommands = new List<string>();
    /// <summary>
    /// Percent off the old price: 50 shows the old price as twice the store price.
    /// </summary>
    [SerializeField] private float mDiscount;
    [SerializeField] private bool mEnableBuyButton = true;
    [SerializeField] private bool mEnableTimer;
    /// <summary>
    /// Seconds of one timer round; a new round starts when one ends.
    /// </summary>
    [SerializeField] private int mTimerDuration = 86400;
    [SerializeField] private bool mEnableDetailPopup = true;
    /// <summary>
    /// Can be bought once only.
    /// </summary>
    [SerializeField] private bool mSinglePurchase;

    /// <summary>
    /// Stars shown on the offer.
    /// </summary>
    public int mStartCount;

    public string GetName()
    {
        return mName;
    }

    public string GetProductId()
    {
        return mProductId;
    }

    public List<PremiumShopProductPlacement> GetProductPlacements()
    {
        return mProductPlacements;
    }

    public PremiumShopProductPlacement GetMainProductPlacement()
    {
        return mProductPlacements[0];
    }

    public void ExecuteCommands()
    {
        foreach (string command in mCommands)
        {
            PremiumShopCommands.Execute(command);
        }
    }

    /// <summary>
    /// Marks a single purchase offer as bought.
    /// </summary>
    public void OnPurchased()
    {
        SavedData.Instance.SetBool(SaveKeys.GetPremiumShopOfferAquireKey(mName), true);
    }

    public PremiumShopProductType GetSaleType()
    {
        return mSaleType;
    }

    /// <summary>
    /// Ready to sell: the store knows the price, a single purchase offer is not bought yet, and
    /// the ship of a ship offer is not owned yet.
    /// </summary>
    public bool IsReadyProduct()
    {
        if (string.IsNullOrEmpty(GetPrice()))
        {
            return false;
        }
        if (mSinglePurchase && SavedData.Instance.GetBool(SaveKeys.GetPremiumShopOfferAquireKey(mName), false))
        {
            return false;
        }
        if (mSaleType == PremiumShopProductType.Ship)
        {
            string ship = PremiumShop.Instance.GetProduct(GetMainProductPlacement().GetProductName()).GetName();
            return !PlayerShipsState.Instance.IsPurchased(ship);
        }
        return true;
    }

    public string GetLocalizedName()
    {
        return LanguageManager.Instance.GetTextValue(mLocalizationName).ToUpper();
    }

    public string GetLocalizedDescription()
    {
        return LanguageManager.Instance.GetTextValue(mLocalizationDescription);
    }

    public bool EnableDiscription()
    {
        return mEnableDescription;
    }

    public Sprite GetIcon()
    {
        return mIcon;
    }

    public PremiumShopProductRarity GetRarity()
    {
        return mRarity;
    }

    /// <summary>
    /// The store's price text; empty while the store has not listed the product.
    /// </summary>
    public string GetPrice()
    {
        return InAppManager.Instance.GetPrice(mProductId);
    }

    public string GetOldPrice()
    {
        if (mDiscount <= 0.0f || mDiscount >= 100.0f)
        {
            return GetPrice();
        }
        float price = InAppManager.Instance.GetRawPrice(mProductId);
        string currency = InAppManager.Instance.GetPriceCurrency(mProductId);
        return StringUtils.GetFormatetPrice(price / (1.0f - mDiscount / 100.0f), currency);
    }

    public float GetDiscountValue()
    {
        return mDiscount;
    }

    /// <summary>
    /// "-50%", or empty without a discount.
    /// </summary>
    public string GetDiscount(bool withPercentSign)
    {
        if (mDiscount <= 0.0f)
        {
            return string.Empty;
        }
        return "-" + Mathf.RoundToInt(mDiscount) + (withPercentSign ? "%" : string.Empty);
    }

    public bool EnableBuyButton()
    {
        return mEnableBuyButton;
    }

    public bool EnableTimer()
    {
        return mEnableTimer;
    }

    /// <summary>
    /// Seconds left in the offer's timer round. The round's start is saved, so the timer goes on
    /// across sessions; a start in the future (the clock went back) starts a new round.
    /// </summary>
    public int GetUnbiasedTimerValue()
    {
        string key = SaveKeys.GetPremiumShopTimerStampKey(mName);
        DateTime now = UnbiasedTime.Instance.Now();
        DateTime start = SavedData.Instance.GetDateTime(key, now);
        if (!SavedData.Instance.HasKey(key) || start > now || (now - start).TotalSeconds >= mTimerDuration)
        {
            start = now;
            SavedData.Instance.SetDateTime(key, start);
        }
        return mTimerDuration - (int)(now - start).TotalSeconds;
    }

    public bool EnableDetailPopup()
    {
        return mEnableDetailPopup;
    }
}
