/*
 * Fills a fixed set of UI offer slots with the shop offers named in mProductsForSell. Only offers
 * that report themselves ready are kept, and they are ordered by descending discount.
 * ChacheDialyOffers builds that sorted list into mOffers. GenerateOffers then gives slot i the
 * i-th offer and hides any slot with no offer, so it depends on mOffers having been filled first.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class PremiumShopCurrencySale : PremiumShopSaleBase
{
	[SerializeField] private List<PremiumShopUiOffer>		mShopOffers;
	[SerializeField] private List<string>					mProductsForSell;
	
	private List<PremiumShopOffer>							mOffers;

    void OnEnable()
    {
        this.UpdateOffer();
    }

    protected override void GenerateOffers()
    {
        base.GenerateOffers();

        for (int i = 0; i < mShopOffers.Count; i++)
        {
            var shopOffer = this.mShopOffers[i];
			var id = i;
			// Slots past the end of the sorted list get a null offer and are hidden. For example,
			// with 4 slots and 2 ready offers, slots 2 and 3 are turned off.
			if (id >= this.mOffers.Count)
				id = -1;
			var offer = id == -1 ? null : this.mOffers[id];

            shopOffer.InstallOffer(offer);
            shopOffer.gameObject.SetActive(offer != null);
        }
    }

    protected override void ChacheDialyOffers()
    {
        base.ChacheDialyOffers();

        var dialyOffers = new List<PremiumShopOffer>();
		var productToBuy = new List<PremiumShopOffer>();
		
		// Names are resolved in inspector order. The descending-discount sort below then decides
		// the final slot order.
		foreach (var product in this.mProductsForSell)
			productToBuy.Add(PremiumShop.Instance.GetOfferByName(product));
		
        foreach (var product in productToBuy)
        {
            bool enabled = true;
            if (!product.IsReadyProduct())
                enabled = false;

            if (enabled)
                dialyOffers.Add(product);
        }

        // Sorting by discount
        this.mOffers = dialyOffers.OrderByDescending(go => go.GetDiscountValue()).ToList();
    }
}
