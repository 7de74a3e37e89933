/*
 * Shows what the captain package gave after purchase. It reads the gold and dollar counts and the
 * ship key from CaptainPackagePopupController's static fields and fills ship visuals from
 * ShipData. The opener must call SetState, and both OK and back close the popup.
 */
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;
using UnityEngine.UI;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine.SocialPlatforms;
using SmartLocalization;

public class CaptainOfferBoughtPopupController : PopupBase
{
	[SerializeField] private Text mGoldValueText;
	[SerializeField] private Text mDollarsValueText;
	[SerializeField] private Image mShipIcon;
	[SerializeField] private Text mShipName;
	[SerializeField] private Image mShipType;
	[SerializeField] private Image mShipFlag;
	[SerializeField] private GameObject mPremiumIcon;
	[SerializeField] private Transform mShipStars;

	public void SetState()
	{
		mGoldValueText.text = "+" + StringUtils.GetFormatedInt(CaptainPackagePopupController.cGoldCount);
		mDollarsValueText.text = "+" + StringUtils.GetFormatedInt(CaptainPackagePopupController.cDollarsCount);
		ShipData ship = ShipsData.Instance.GetShipData(CaptainPackagePopupController.cShip);
		mShipIcon.sprite = ship.GetShipThumbnailIcon();
		mShipName.text = ship.GetTranslatedFullName().ToUpper();
		mShipType.sprite = ShipTypeMethods.GetIcon(ship.GetShipType());
		mShipFlag.sprite = ShipFlagMethods.GetIcon(ship.GetShipFlag());
		mPremiumIcon.SetActive(ship.IsPremium());

		// Child 0 is the template star; a ship with N stars gets N-1 clones parented with local
		// values kept.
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
