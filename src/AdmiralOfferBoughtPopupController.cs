/*
 * Shows what the admiral package gave after purchase. The reward counts and ship key come from
 * AdmiralPackagePopupController's static fields, and the labels and icons are filled from that
 * ship's ShipData. The opener must call SetState, because nothing else fills the view, and both OK
 * and back close the popup.
 */
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;
using UnityEngine.UI;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine.SocialPlatforms;
using SmartLocalization;

public class AdmiralOfferBoughtPopupController : PopupBase
{
	[SerializeField] private Text mShipRepairValueText;
	[SerializeField] private Text mDollarsValueText;
	[SerializeField] private Image mShipIcon;
	[SerializeField] private Text mShipName;
	[SerializeField] private Image mShipType;
	[SerializeField] private Image mShipFlag;
	[SerializeField] private GameObject mPremiumIcon;
	[SerializeField] private Transform mShipStars;

	public void SetState()
	{
		mShipRepairValueText.text = "+" + StringUtils.GetFormatedInt(AdmiralPackagePopupController.cShipRepairCount);
		mDollarsValueText.text = "+" + StringUtils.GetFormatedInt(AdmiralPackagePopupController.cDollarsCount);
		ShipData ship = ShipsData.Instance.GetShipData(AdmiralPackagePopupController.cShip);
		mShipIcon.sprite = ship.GetShipThumbnailIcon();
		mShipName.text = ship.GetTranslatedFullName().ToUpper();
		mShipType.sprite = ShipTypeMethods.GetIcon(ship.GetShipType());
		mShipFlag.sprite = ShipFlagMethods.GetIcon(ship.GetShipFlag());
		mPremiumIcon.SetActive(ship.IsPremium());

		// Child 0 of mShipStars is the existing star and the loop clones the rest, so a 3-star
		// ship adds 2 copies; passing false to SetParent keeps each clone's local layout values.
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
