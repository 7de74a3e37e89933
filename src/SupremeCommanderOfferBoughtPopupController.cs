/*
 * Fills the purchase confirmation from the offer popup's public constants: the six reward amounts
 * as "+"-prefixed formatted numbers, then the bonus ship's thumbnail, upper-cased name, type and
 * flag icons, premium mark and row of stars. Nothing is filled until SetState runs, and both the
 * OK button and the back button close the popup.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shown after the supreme commander bundle is bought. Every value comes from
/// SupremeCommanderPackagePopupController so the confirmation matches the offer.
/// </summary>
public class SupremeCommanderOfferBoughtPopupController : PopupBase
{
	[SerializeField] private Text mGoldValueText;
	[SerializeField] private Text mDollarsValueText;
	[SerializeField] private Text mPlatinumValueText;
	[SerializeField] private Text mShipRepairValueText;
	[SerializeField] private Text mAcceleratorValueText;
	[SerializeField] private Text mExtinguisherValueText;
	[SerializeField] private Image mShipIcon;
	[SerializeField] private Text mShipName;
	[SerializeField] private Image mShipType;
	[SerializeField] private Image mShipFlag;
	[SerializeField] private GameObject mPremiumIcon;
	[SerializeField] private Transform mShipStars;

	/// <summary>
	/// Call it once per instance, because repeated calls append more star clones.
	/// </summary>
	public void SetState()
	{
		mGoldValueText.text = "+" + StringUtils.GetFormatedInt(SupremeCommanderPackagePopupController.cGoldCount);
		mDollarsValueText.text = "+" + StringUtils.GetFormatedInt(SupremeCommanderPackagePopupController.cDollarsCount);
		mPlatinumValueText.text = "+" + StringUtils.GetFormatedInt(SupremeCommanderPackagePopupController.cPlatinumCount);
		mShipRepairValueText.text = "+" + StringUtils.GetFormatedInt(SupremeCommanderPackagePopupController.cShipRepairCount);
		mAcceleratorValueText.text = "+" + StringUtils.GetFormatedInt(SupremeCommanderPackagePopupController.cAcceleratorCount);
		mExtinguisherValueText.text = "+" + StringUtils.GetFormatedInt(SupremeCommanderPackagePopupController.cExtinguisherCount);
		ShipData ship = ShipsData.Instance.GetShipData(SupremeCommanderPackagePopupController.cShip);
		mShipIcon.sprite = ship.GetShipThumbnailIcon();
		mShipName.text = ship.GetTranslatedFullName().ToUpper();
		mShipType.sprite = ShipTypeMethods.GetIcon(ship.GetShipType());
		mShipFlag.sprite = ShipFlagMethods.GetIcon(ship.GetShipFlag());
		mPremiumIcon.SetActive(ship.IsPremium());

		// Child 0 of mShipStars is the star already in the layout and the template for the rest. A
		// 3-star ship gets 2 clones, making 3 stars, and a ship with 0 or 1 stars gets none.
		for (int i = 1; i < ship.GetStarsCount(); i++)
		{
			// Passing false keeps the clone's local position, rotation and scale under mShipStars
			// instead of keeping its world placement.
			Instantiate(mShipStars.GetChild(0)).SetParent(mShipStars, false);
		}
	}

	public void OnOkTriggered()
	{
		Close();
	}

	public override void OnBackButton()
	{
		base.OnBackButton();
		// The base back handling runs first, then the same close path the OK button uses.
		OnOkTriggered();
	}
}
