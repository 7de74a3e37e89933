/*
 * Shows one daily-sale offer at a time. The offer names come from an active special-date sale if
 * the shop reports one. Otherwise they come from a calendar entry, picked either by day of month
 * or by a saved counter that advances when the day changes. ChacheDialyOffers keeps only the ready
 * offers in mDialyOffers. GenerateOffers installs the first of them, rebuilds the switcher dots
 * when there are two or more, and hides the panel when the list is empty. The switcher's OnClicked
 * event, hooked in Start and unhooked in OnDestroy, swaps in the offer at the chosen index.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using System;

/// <summary>
/// One calendar entry: the offer names for a single sale day. It is serializable so the calendar
/// can be edited as a list in the inspector.
/// </summary>
[Serializable]
public class PremiumShopDailySaleDay
{
	[SerializeField] private List<string>					mOfferList;
	
	public List<string>	GetOfferList()
	{
		return this.mOfferList;
	}
}

public class PremiumShopDailySale : PremiumShopSaleBase
{
    [SerializeField] private PremiumShopDailySaleType       mSaleType = PremiumShopDailySaleType.Manual;
    [SerializeField] private List<PremiumShopDailySaleDay>	mSaleCalendar;
    [SerializeField] private PremiumShopUiOffer				mShopOffer;
	[SerializeField] private PremiumShopUiOfferSwitcher		mSwitcher;
	
	private List<PremiumShopOffer>							mDialyOffers;

    void OnEnable()
    {
        this.UpdateOffer();
    }

    void Start()
    {
        this.mShopOffer.SetPrefix("PremiumShopDailyOffer");

        this.mSwitcher.OnClicked += this.OnChangeSliderEvent;
    }

    void OnDestroy()
    {
        this.mSwitcher.OnClicked -= this.OnChangeSliderEvent;
    }

    protected override void GenerateOffers()
    {
        base.GenerateOffers();

        // An empty list leaves the offer null and hides the panel at the end of this method.
        bool enabled = (this.mDialyOffers.Count > 0);
        PremiumShopOffer offer = null;

        if (enabled)
            offer = this.mDialyOffers.First();

        this.mShopOffer.InstallOffer(offer);

        // Old dots are cleared every time, so a list that shrinks to one offer or none leaves no
        // stale indicators.
        this.mSwitcher.ClearSwitchers();

        int count = this.mDialyOffers.Count;

        // Dots are created only for two or more offers and only when auto-switching is allowed.
        // With a single offer the switcher stays empty.
        if (count > 1 && this.mSwitcher.mAllowAutoSwitch)
            this.mSwitcher.CreateSwitchers(count);

        this.mShopOffer.gameObject.SetActive(enabled);
    }

    protected override void ChacheDialyOffers()
    {
        base.ChacheDialyOffers();
		
        var dialyOffers = new List<PremiumShopOffer>();

        int day = 0;
        switch (this.mSaleType)
        {
            case PremiumShopDailySaleType.ByDate:
                // Day of month 1..31 maps to entries 0..30 and is clamped to the calendar, so
                // short calendars repeat their last day.
                day = Mathf.Clamp(DateTime.Now.Day - 1, 0, this.mSaleCalendar.Count - 1);
                break;

            case PremiumShopDailySaleType.Manual:
			
                // Manual mode keeps a calendar index and the day of month it was last advanced on.
                // Example: stored index 2, stored day 14, today 15 gives index 3, or 0 if the
                // calendar has only 3 entries. Any change in day of month advances by exactly one,
                // however many days have passed. On the very first run both keys are written and
                // entry 0 is shown.
                int realDay = DateTime.Now.Day;
                int cacheDay = 0;

                if (SavedData.Instance.HasKey(SaveKeys.GetPremiumShopDialySalyDay()))
                {
                    cacheDay = SavedData.Instance.GetInt(SaveKeys.GetPremiumShopDialySalyDay(), 0);
                    int cachedRealDay = SavedData.Instance.GetInt(SaveKeys.GetPremiumShopDialySalyDayReal(), 0);

                    if (cachedRealDay != realDay)
                    {
                        cacheDay++;
                        if (cacheDay > this.mSaleCalendar.Count - 1)
                            cacheDay = 0;

                        SavedData.Instance.SetInt(SaveKeys.GetPremiumShopDialySalyDay(), cacheDay);
                        SavedData.Instance.SetInt(SaveKeys.GetPremiumShopDialySalyDayReal(), realDay);
                    }
                }
                else
                {
                    SavedData.Instance.SetInt(SaveKeys.GetPremiumShopDialySalyDay(), cacheDay);
                    SavedData.Instance.SetInt(SaveKeys.GetPremiumShopDialySalyDayReal(), realDay);
                }

                day = cacheDay;
                break;

            // An unknown mode logs an error and falls through with day 0, so the first calendar
            // entry is used.
            default:
                CSLog.LogError("Unknown sale type: " + this.mSaleType.ToString());
                break;
        }

        var products = new List<PremiumShopOffer>();
        
        // An active special-date sale replaces the calendar entirely for today.
        PremiumShopSpecialDateSale specialSale = PremiumShop.Instance.GetActiveSale();
        bool hasSpecialDateSale = (specialSale != null);
        if (hasSpecialDateSale)
        {
            // Special date sale
            foreach (var name in specialSale.GetOfferList())
            {
                products.Add(PremiumShop.Instance.GetOfferByName(name));
            }
        }
        else
        {
            // Common daily sale
            PremiumShopDailySaleDay saleDay = this.mSaleCalendar[day];
            foreach (var name in saleDay.GetOfferList())
            {
                products.Add(PremiumShop.Instance.GetOfferByName(name));
            }
        }
        
        foreach (var product in products)
        {
            bool enabled = true;
            if (!product.IsReadyProduct())
                enabled = false;

            if (enabled)
                dialyOffers.Add(product);
        }

        this.mDialyOffers = dialyOffers;
    }

    /// <summary>
    /// Switcher indices line up with mDialyOffers because CreateSwitchers was given exactly
    /// mDialyOffers.Count dots.
    /// </summary>
    private void OnChangeSliderEvent(int index)
    {
        this.mShopOffer.InstallOffer(this.mDialyOffers[index]);
    }

}
