/*
 * Shows what the beginners package gave after purchase. Gold, repair, dollar and accelerator
 * counts and the ship key are read from BeginnersPackagePopupController's static fields, and the
 * ship's icon, name, type, flag, premium mark and stars come from ShipData. SetState must be
 * called by the opener to fill the view, and both OK and back close the popup.
 */
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;
using UnityEngine.UI;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine.SocialPlatforms;
using SmartLocalization;

public class BeginnersOfferBoughtPopupController : PopupBase
{
	[SerializeField] private Text mGoldValueText;
	[SerializeField] private Text mShipRepairValueText;
	[SerializeField] private Text mDollarsValueText;
	[SerializeField] private Text mAcceleratorValueText;
	[SerializeField] private Image mShipIcon;
	[SerializeField] private Text mShipName;
	[SerializeField] private Image mShipType;
	[SerializeField] private Image mShipFlag;
	[SerializeField] private GameObject mPremiumIcon;
	[SerializeField] private Transform mShipStars;

	public void SetState()
	{
		mGoldValueText.text = "+" + StringUtils.GetFormatedInt(BeginnersPackagePopupController.cGoldCount);
		mShipRepairValueText.text = "+" + StringUtils.GetFormatedInt(BeginnersPackagePopupController.cShipRepairCount);
		mDollarsValueText.text = "+" + StringUtils.GetFormatedInt(BeginnersPackagePopupController.cDollarsCount);
		mAcceleratorValueText.text = "+" + StringUtils.GetFormatedInt(BeginnersPackagePopupController.cAcceleratorCount);
		ShipData ship = ShipsData.Instance.GetShipData(BeginnersPackagePopupController.cShip);
		mShipIcon.sprite = ship.GetShipThumbnailIcon();
		mShipName.text = ship.GetTranslatedFullName().ToUpper();
		mShipType.sprite = ShipTypeMethods.GetIcon(ship.GetShipType());
		mShipFlag.sprite = ShipFlagMethods.GetIcon(ship.GetShipFlag());
		mPremiumIcon.SetActive(ship.IsPremium());

		// Child 0 under mShipStars is the template star, so only stars beyond the first are
		// cloned: 2 stars means 1 clone, 0 or 1 star means none. Passing false to SetParent keeps
		// the clone's local values.
		for (int i = 1; i < ship.GetStarsCount(); i++)
		{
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
		OnOkTriggered();
	}
}
