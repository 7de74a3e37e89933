/*
 * Installs a single shop offer, looked up by its configured name, into one UI offer slot each time
 * the object is enabled.
 */
using UnityEngine;

public class PremiumShopSaleProductByName : MonoBehaviour
{
    [SerializeField] private string  mOfferId;
    [SerializeField] private PremiumShopUiOffer mShopOffer;
	
	void OnEnable()
    {
        this.GenerateOffers();
    }

    private void GenerateOffers()
    {
        mShopOffer.InstallOffer(PremiumShop.Instance.GetOfferByName(this.mOfferId));
    }
}
