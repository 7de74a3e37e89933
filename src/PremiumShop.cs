using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Catalogue of the premium shop: its products, its offers and its special date sales. It is
/// created from the "PremiumShop" prefab in Resources on first access and kept across scenes, as a
/// purchase may be granted outside the market.
/// </summary>
public class PremiumShop : MonoBehaviour
{
    private static PremiumShop sInstance;

    [SerializeField] private List<PremiumShopProduct> mProducts = new List<PremiumShopProduct>();
    [SerializeField] private List<PremiumShopOffer> mOffers = new List<PremiumShopOffer>();
    [SerializeField] private List<PremiumShopSpecialDateSale> mSpecialDateSales = new List<PremiumShopSpecialDateSale>();

    public static PremiumShop Instance
    {
        get
        {
            if (sInstance == null)
            {
                PremiumShop prefab = Resources.Load<PremiumShop>("PremiumShop");
                sInstance = Instantiate<PremiumShop>(prefab);
                sInstance.name = prefab.name;
                DontDestroyOnLoad(sInstance.gameObject);
            }
            return sInstance;
        }
    }

    public PremiumShopOffer GetOfferByName(string offerName)
    {
        return mOffers.Find(offer => offer.GetName() == offerName);
    }

    /// <summary>
    /// Null for a product id of no offer.
    /// </summary>
    public PremiumShopOffer GetOfferByProductId(string storeProductId)
    {
        return mOffers.Find(offer => offer.GetProductId() == storeProductId);
    }

    public List<PremiumShopOffer> GetOfferList()
    {
        return mOffers;
    }

    public PremiumShopProduct GetProduct(string productName)
    {
        return mProducts.Find(product => product.GetName() == productName);
    }

    /// <summary>
    /// The sale running today, or null.
    /// </summary>
    public PremiumShopSpecialDateSale GetActiveSale()
    {
        return mSpecialDateSales.Find(sale => sale.IsActive(UnbiasedTime.Instance.Now()));
    }

    public bool OfferIsPartOfSale(PremiumShopOffer offer)
    {
        PremiumShopSpecialDateSale sale = GetActiveSale();
        return sale != null && offer != null && sale.GetOfferList().Contains(offer.GetName());
    }

    /// <summary>
    /// Rebuilds the offers of every sale on screen, for example when an offer's timer ends.
    /// </summary>
    public void UpdateOffers()
    {
        foreach (PremiumShopSaleBase sale in FindObjectsOfType<PremiumShopSaleBase>())
        {
            sale.UpdateOffer();
        }
    }
}
