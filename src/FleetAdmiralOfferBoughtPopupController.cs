/*
 * Shows what the fleet admiral package gave after purchase. Gold, repair, dollar and accelerator
 * counts and the ship key are read from FleetAdmiralPackagePopupController's static fields, and
 * the ship icon, name, type, flag, premium mark and stars come from ShipData. SetState must be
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

public class FleetAdmiralOfferBoughtPopupController : PopupBase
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
		mGoldValueText.text = "+" + StringUtils.GetFormatedInt(FleetAdmiralPackagePopupController.cGoldCount);
		mShipRepairValueText.text = "+" + StringUtils.GetFormatedInt(FleetAdmiralPackagePopupController.cShipRepairCount);
		mDollarsValueText.text = "+" + StringUtils.GetFormatedInt(FleetAdmiralPackagePopupController.cDollarsCount);
		mAcceleratorValueText.text = "+" + StringUtils.GetFormatedInt(FleetAdmiralPackagePopupController.cAcceleratorCount);
		ShipData ship = ShipsData.Instance.GetShipData(FleetAdmiralPackagePopupController.cShip);
		mShipIcon.sprite = ship.GetShipThumbnailIcon();
		mShipName.text = ship.GetTranslatedFullName().ToUpper();
		mShipType.sprite = ShipTypeMethods.GetIcon(ship.GetShipType());
		mShipFlag.sprite = ShipFlagMethods.GetIcon(ship.GetShipFlag());
		mPremiumIcon.SetActive(ship.IsPremium());

		// Child 0 of mShipStars is the existing star, so the loop clones only the extra ones: 5
		// stars add 4 clones. Passing false to SetParent keeps local position and scale under the
		// parent.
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
