using UnityEngine;

/// <summary>
/// Shown after a premium shop offer is bought: one row per product of the offer.
/// </summary>
public class OfferBoughtPopupController : PopupBase
{
	/// <summary>
	/// Hidden row that the rows are cloned from.
	/// </summary>
	[SerializeField] private OfferBoughtPopupItem mItemTemplate;
	[SerializeField] private Transform mItemsParent;

	public void SetState(PremiumShopOffer offer)
	{
		mItemTemplate.gameObject.SetActive(false);

		foreach (PremiumShopProductPlacement placement in offer.GetProductPlacements())
		{
			OfferBoughtPopupItem item = Instantiate(mItemTemplate);
			item.transform.SetParent(mItemsParent, false);
			item.SetPlacement(placement, PremiumShop.Instance);
			item.gameObject.SetActive(true);
		}
	}

	public void OnOkTriggered()
	{
		Close();
	}

	public override void OnBackButton()
	{
		base.OnBackButton();
		OnOkTriggered();
	}
}
