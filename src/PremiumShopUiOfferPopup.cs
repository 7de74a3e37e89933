using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Detail panel of a premium shop offer, opened over the market (not a PopupsManager popup): the
/// offer's products, one row each, and its buy button.
/// </summary>
public class PremiumShopUiOfferPopup : MonoBehaviour
{
    [SerializeField] private Text mName;
    [SerializeField] private Text mDescription;
    [SerializeField] private Image mIcon;
    [SerializeField] private Text mPrice;
    /// <summary>
    /// Hidden row that the product rows are cloned from.
    /// </summary>
    [SerializeField] private PremiumShopItemDetailsWidget mDetailsTemplate;
    [SerializeField] private Transform mDetailsParent;

    private PremiumShopOffer mOffer;
    private List<PremiumShopItemDetailsWidget> mDetails = new List<PremiumShopItemDetailsWidget>();

    public void SetOffer(PremiumShopOffer offer)
    {
        mOffer = offer;
    }

    public void GenerateInfo()
    {
        mName.text = mOffer.GetLocalizedName();
        mDescription.text = mOffer.GetLocalizedDescription();
        mIcon.sprite = mOffer.GetIcon();
        mIcon.gameObject.SetActive(mOffer.GetIcon() != null);
        mPrice.text = mOffer.GetPrice();

        foreach (PremiumShopItemDetailsWidget row in mDetails)
        {
            Destroy(row.gameObject);
        }
        mDetails.Clear();
        mDetailsTemplate.gameObject.SetActive(false);

        PremiumShop shop = PremiumShop.Instance;
        foreach (PremiumShopProductPlacement placement in mOffer.GetProductPlacements())
        {
            PremiumShopItemDetailsWidget row = Instantiate(mDetailsTemplate);
            row.transform.SetParent(mDetailsParent, false);
            row.SetProduct(shop.GetProduct(placement.GetProductName()), placement.GetCountString());
            row.gameObject.SetActive(true);
            mDetails.Add(row);
        }
    }

    /// <summary>
    /// Buys through the store; InAppManager grants the offer and shows the bought popup, then the
    /// panel closes and the sales drop what can no longer be bought.
    /// </summary>
    public void BuyClick()
    {
        PremiumShopOffer offer = mOffer;
        InAppManager.Instance.Purchase(offer.GetProductId(), delegate()
        {
            offer.OnPurchased();
            // The answer may come after the market has been left.
            if (this != null)
            {
                OnCloseTriggered();
            }
            PremiumShop.Instance.UpdateOffers();
        });
    }

    public void OnCloseTriggered()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Back closes the panel, unless a popup over it takes the press. LateUpdate, so the market,
    /// which checks this panel in Update, does not also take the same press.
    /// </summary>
    private void LateUpdate()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && PopupsManager.Instance.ActivePopups() == 0)
        {
            OnCloseTriggered();
        }
    }
}
