/*
 * Fills one row of a bought-offer list: it looks up the placement's product in the given shop and
 * shows the upper-cased localized name, the placement's count text in orange, and the product
 * icon.
 */
using UnityEngine;
using UnityEngine.UI;

public class OfferBoughtPopupItem : MonoBehaviour {

	[SerializeField] Text mName;
	[SerializeField] Image mIcon;

	PremiumShopProductPlacement mProductPlacement;

	public void SetPlacement(PremiumShopProductPlacement placement, PremiumShop shop) {
		mProductPlacement = placement;

		PremiumShopProduct product = shop.GetProduct(mProductPlacement.GetProductName());
		mName.text = product.GetLocalizedName().ToUpper() + " <color=orange>" + mProductPlacement.GetCountString() + "</color>";
		mIcon.sprite = product.GetIcon();
	}
}
