/*
 * Offer popup for the captain package, which holds gold, dollars and one ship. Start fills the
 * labels from the static constants and the ship's ShipData, then prices captain_offer through
 * InAppManager. Each frame the countdown is refreshed, buying goes through InAppManager, and close
 * or back dismisses the popup. CaptainOfferBoughtPopupController reads the same static fields.
 */
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;
using UnityEngine.UI;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine.SocialPlatforms;
using SmartLocalization;

public class CaptainPackagePopupController : PopupBase
{
	/// <summary>
	/// Amounts and ship key read by both this popup and the bought popup.
	/// </summary>
	public static readonly int cGoldCount = 1200;
	public static readonly int cDollarsCount = 2400000;
	public static readonly string cShip = "Brooklyn";

	[SerializeField] private Text mDiscountAmountText;
	[SerializeField] private Text mTimer;
	[SerializeField] private Text mGoldValueText;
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
		// The localized message gets the fixed "400%" in its {0} slot and is upper-cased.
		mDiscountAmountText.text = string.Format(packageMessage, "400%").ToUpper();
		mGoldValueText.text = "+" + StringUtils.GetFormatedInt(cGoldCount);
		mDollarsValueText.text = "+" + StringUtils.GetFormatedInt(cDollarsCount);
		ShipData shipData = ShipsData.Instance.GetShipData(cShip);
		mShipIcon.sprite = shipData.GetShipThumbnailIcon();
		mPremiumIcon.SetActive(shipData.IsPremium());
		mShipType.sprite = ShipTypeMethods.GetIcon(shipData.GetShipType());
		mShipName.text = shipData.GetTranslatedFullName().ToUpper();
		mShipFlag.sprite = ShipFlagMethods.GetIcon(shipData.GetShipFlag());
		// Template star at child 0 stays; the loop adds one clone per further star.
		for (int i = 1; i < shipData.GetStarsCount(); i++)
		{
			Instantiate(mShipStars.GetChild(0)).SetParent(mShipStars, false);
		}


		float price = InAppManager.Instance.GetRawPrice(InAppManager.captain_offer);
		string currency = InAppManager.Instance.GetPriceCurrency(InAppManager.captain_offer);
		// Regular price is four times the store price, e.g. 9.99 shows as 39.96.
		mRegularPrice.text = StringUtils.GetFormatetPrice(price * 4f, currency);
		mBuyPrice.text = StringUtils.GetFormatetPrice(price, currency);
	}

	protected override void Update()
	{
		// Countdown text updated each frame before the base update.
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
		// OnCloseTriggered is the purchase callback, so the popup closes when InAppManager invokes
		// it.
		InAppManager.Instance.Purchase(InAppManager.captain_offer, OnCloseTriggered);
	}
}
