/*
 * Lists ready ship-type offers from the whole shop into fixed UI slots. ChacheDialyOffers filters
 * them and orders them by how close the ship's unlock level is to the player's level, then by
 * rarity, storing the result in mOffers. GenerateOffers assigns offer i to slot i and hides slots
 * left without an offer.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class PremiumShopShipSale : PremiumShopSaleBase
{
	[SerializeField] private List<PremiumShopUiOffer>		mShopOffers;
	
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
			// Slots beyond the number of matching offers receive null and are deactivated.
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
		var productNames = PremiumShop.Instance.GetOfferList();
		
        foreach (var product in productNames)
        {
            bool enabled = true;
            // An offer must be both of ship type and ready to be listed.
            if (product.GetSaleType() != PremiumShopProductType.Ship)
                enabled = false;

            if (!product.IsReadyProduct())
                enabled = false;

            if (enabled)
                dialyOffers.Add(product);
        }

        // The sort key is the distance between the ship's minimum unlock level and the player's
        // level, with ties broken by ascending GetRarity. For example, at player level 10, ships
        // unlocking at 8 and 13 have distances 2 and 3, so the level-8 ship comes first.
        int playerLevel = GameData.Instance.GetPlayerData().CurrentLevel();

        // Sorting by rarity
        dialyOffers = dialyOffers.OrderBy(go => Mathf.Abs(ShipsData.Instance.GetShipData(PremiumShop.Instance.GetProduct(go.GetMainProductPlacement().GetProductName()).GetName()).GetMinimumLevelToUnlock() - playerLevel)).ThenBy(go => go.GetRarity()).ToList();
        
        this.mOffers = dialyOffers;
    }
}
