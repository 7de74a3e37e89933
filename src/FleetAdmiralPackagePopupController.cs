/*
 * Offer popup for the fleet admiral package. Start writes the gold, repair, dollar and accelerator
 * amounts and the ship's details from the static constants and ShipData, then reads the
 * fleet_admiral_offer price and currency from InAppManager. Update refreshes the countdown each
 * frame, OnBuyTriggered starts the store purchase, and close or back dismisses the popup.
 * FleetAdmiralOfferBoughtPopupController reads these same static fields.
 */
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;
using UnityEngine.UI;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine.SocialPlatforms;
using SmartLocalization;

public class FleetAdmiralPackagePopupController : PopupBase
{
	/// <summary>
	/// Reward counts and ship key, also read directly by the bought popup.
	/// </summary>
	public static readonly int cGoldCount = 2000;
	public static readonly int cDollarsCount = 4000000;
	public static readonly int cShipRepairCount = 50;
	public static readonly int cAcceleratorCount = 65;
	public static readonly string cShip = "Yamato";

	[SerializeField] private Text mDiscountAmountText;
	[SerializeField] private Text mTimer;
	[SerializeField] private Text mGoldValueText;
	[SerializeField] private Text mShipRepairValueText;
	[SerializeField] private Text mDollarsValueText;
	[SerializeField] private Text mAcceleratorValueText;
	[SerializeField] private Image mShipIcon;
	[SerializeField] private GameObject mPremiumIcon;
	[SerializeField] private Transform mShipStars;
	[SerializeField] private Image mShipType;
	[SerializeField] private Text mShipName;
	[SerializeField] private Image mShipFlag;
	[SerializeField] private Text mRegularPrice;
	[SerializeField] private Text mBuyPrice;

	protected override void Start()
	{
		base.Start();
		string packageMessage = LanguageManager.Instance.GetTextValue("BeginnersPackageSecondMessage");
		// The "400%" text fills the {0} slot of the localized message, and the result is
		// upper-cased.
		mDiscountAmountText.text = string.Format(packageMessage, "400%").ToUpper();
		mGoldValueText.text = "+" + StringUtils.GetFormatedInt(cGoldCount);
		mShipRepairValueText.text = "+" + StringUtils.GetFormatedInt(cShipRepairCount);
		mDollarsValueText.text = "+" + StringUtils.GetFormatedInt(cDollarsCount);
		mAcceleratorValueText.text = "+" + StringUtils.GetFormatedInt(cAcceleratorCount);
		ShipData shipData = ShipsData.Instance.GetShipData(cShip);
		mShipIcon.sprite = shipData.GetShipThumbnailIcon();
		mPremiumIcon.SetActive(shipData.IsPremium());
		mShipType.sprite = ShipTypeMethods.GetIcon(shipData.GetShipType());
		mShipName.text = shipData.GetTranslatedFullName().ToUpper();
		mShipFlag.sprite = ShipFlagMethods.GetIcon(shipData.GetShipFlag());
		// The loop begins at 1 because child 0 already shows the first star.
		for (int i = 1; i < shipData.GetStarsCount(); i++)
		{
			Instantiate(mShipStars.GetChild(0)).SetParent(mShipStars, false);
		}


		float price = InAppManager.Instance.GetRawPrice(InAppManager.fleet_admiral_offer);
		string currency = InAppManager.Instance.GetPriceCurrency(InAppManager.fleet_admiral_offer);
		// The crossed-out regular price is four times the raw store price, so 19.99 shows as
		// 79.96.
		mRegularPrice.text = StringUtils.GetFormatetPrice(price * 4f, currency);
		mBuyPrice.text = StringUtils.GetFormatetPrice(price, currency);
	}

	protected override void Update()
	{
		// Refreshes the countdown text before the base per-frame update.
		Utils.UpdatePackageTimer(mTimer, true);
		base.Update();
	}

	public void OnCloseTriggered()
	{
		Close();
	}

	public override void OnBackButton()
	{
		base.OnBackButton();
		OnCloseTriggered();
	}

	public void OnBuyTriggered()
	{
		// Passes OnCloseTriggered as the callback, so the popup closes when InAppManager calls it.
		InAppManager.Instance.Purchase(InAppManager.fleet_admiral_offer, OnCloseTriggered);
	}
}
