using System;
using System.Collections.Generic;
using UnityEngine;
using SmartLocalization;

/// <summary>
/// One chest, a component on its chest object: its price, rarity, prizes, and what it takes to open
/// it. A currency chest needs its price, a daily chest opens once a day, a bonus chest needs full
/// chest bonus points.
/// </summary>
public class ChestReference : MonoBehaviour
{
    [SerializeField] private string mName;
    [SerializeField] private string mDescription;
    [SerializeField] private Sprite mIcon;
    [SerializeField] private AudioClip mOpenSound;
    [SerializeField] private ChestSellType mSellType;
    [SerializeField] private ChestRarity mRarity;
    [SerializeField] private Price mPrice = new Price();
    /// <summary>
    /// Chest bonus points each opening adds.
    /// </summary>
    [SerializeField] private int mBonusValue;
    [SerializeField] private bool mEnableRespin = true;
    [SerializeField] private bool mEnableX10Spin = true;
    [SerializeField] private List<ChestProductPlacement> mProducts = new List<ChestProductPlacement>();

    /// <summary>
    /// Also the localization key of the chest's name, for example "ChestEpic".
    /// </summary>
    public string GetName()
    {
        return mName;
    }

    public string GetDescription()
    {
        return LanguageManager.Instance.GetTextValue(mDescription);
    }

    public Sprite GetIcon()
    {
        return mIcon;
    }

    public AudioClip GetOpenSound()
    {
        return mOpenSound;
    }

    public ChestSellType GetSellType()
    {
        return mSellType;
    }

    public ChestRarity GetRatiry()
    {
        return mRarity;
    }

    public Price GetPrice()
    {
        return mPrice;
    }

    public int GetBonusValue()
    {
        return mBonusValue;
    }

    public bool EnableRespin()
    {
        return mEnableRespin;
    }

    public bool EnableX10Spin()
    {
        return mEnableX10Spin;
    }

    public List<ChestProductPlacement> GetProducts()
    {
        return mProducts;
    }

    public bool PossibleToOpenNow()
    {
        if (mProducts.Count == 0)
        {
            return false;
        }

        switch (mSellType)
        {
            case ChestSellType.Currency:
                break;
            case ChestSellType.Dialy:
                DateTime lastOpen = SavedData.Instance.GetDateTime(SaveKeys.GetChestsLastOpenKey(), DateTime.MinValue);
                DateTime now = UnbiasedTime.Instance.Now();
                // A last opening in the future (the clock went back) does not block the chest.
                if (lastOpen <= now && (now - lastOpen).TotalDays < 1.0)
                {
                    return false;
                }
                break;
            case ChestSellType.Bonus:
                if (GameData.Instance.GetChestBonus().Bonus() < Chests.sMaxBonus)
                {
                    return false;
                }
                break;
            default:
                CSLog.ThrowException("Unknown chest sell type:" + mSellType);
                return false;
        }

        Currency currency = GameData.Instance.GetCurrency();
        switch (mPrice.GetCurrency())
        {
            case PriceCurrency.Dollars: return mPrice.GetValue() <= currency.Dollars();
            case PriceCurrency.Gold: return mPrice.GetValue() <= currency.Gold();
            case PriceCurrency.Platinum: return mPrice.GetValue() <= currency.Platinum();
            case PriceCurrency.Free: return true;
            default:
                CSLog.ThrowException("Unknown chest currency:" + mPrice.GetCurrency());
                return false;
        }
    }
}
