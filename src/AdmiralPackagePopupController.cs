/*
 * Offer popup for the admiral package. On Start it fills its labels from the static reward
 * constants and the named ship's ShipData, then reads the admiral_offer price and currency from
 * InAppManager. A countdown label is refreshed every frame, the buy button starts the store
 * purchase, and close or back dismisses the popup. AdmiralOfferBoughtPopupController reads the
 * static fields directly, so editing them changes both popups.
 */
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;
using UnityEngine.UI;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine.SocialPlatforms;
using SmartLocalization;

public class AdmiralPackagePopupController : PopupBase
{
	/// <summary>
	/// Reward amounts and ship key shared with the bought popup, which reads these fields instead
	/// of keeping its own copies.
	/// </summary>
	public static readonly int cDollarsCount = 5200000;
	public static readonly int cShipRepairCount = 65;
	public static readonly string cShip = "GrafZeppelin";

	[SerializeField] private Text mDiscountAmountText;
	[SerializeField] private Text mTimer;
	[SerializeField] private Text mShipRepairValueText;
	[SerializeField] private Text mDollarsValueText;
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
		// The localized message's {0} is filled with the fixed "400%" and the whole result is
		// upper-cased.
		mDiscountAmountText.text = string.Format(packageMessage, "400%").ToUpper();
		mShipRepairValueText.text = "+" + StringUtils.GetFormatedInt(cShipRepairCount);
		mDollarsValueText.text = "+" + StringUtils.GetFormatedInt(cDollarsCount);
		ShipData shipData = ShipsData.Instance.GetShipData(cShip);
		mShipIcon.sprite = shipData.GetShipThumbnailIcon();
		mPremiumIcon.SetActive(shipData.IsPremium());
		mShipType.sprite = ShipTypeMethods.GetIcon(shipData.GetShipType());
		mShipName.text = shipData.GetTranslatedFullName().ToUpper();
		mShipFlag.sprite = ShipFlagMethods.GetIcon(shipData.GetShipFlag());
		// Starts at 1 because child 0 is the template star already in place; a 4-star ship clones
		// it 3 times.
		for (int i = 1; i < shipData.GetStarsCount(); i++)
		{
			Instantiate(mShipStars.GetChild(0)).SetParent(mShipStars, false);
		}

		float price = InAppManager.Instance.GetRawPrice(InAppManager.admiral_offer);
		string currency = InAppManager.Instance.GetPriceCurrency(InAppManager.admiral_offer);
		// The crossed-out regular price is four times the store price, so a raw price of 4.99
		// shows as 19.96 in the same currency.
		mRegularPrice.text = StringUtils.GetFormatetPrice(price * 4f, currency);
		mBuyPrice.text = StringUtils.GetFormatetPrice(price, currency);
	}

	protected override void Update()
	{
		// The countdown text is refreshed each frame before the base update runs.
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
		// OnCloseTriggered is handed to InAppManager as the callback, so the popup closes whenever
		// that callback is invoked.
		InAppManager.Instance.Purchase(InAppManager.admiral_offer, OnCloseTriggered);
	}
}
