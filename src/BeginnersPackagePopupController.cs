/*
 * Offer popup for the beginners package. Start fills every label from the static constants and the
 * ship's ShipData, then prices the beginner_offer product through InAppManager. Update keeps the
 * package countdown current, OnBuyTriggered starts the purchase, and close or back dismisses the
 * popup. BeginnersOfferBoughtPopupController reads these same static fields after a purchase.
 */
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;
using UnityEngine.UI;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine.SocialPlatforms;
using SmartLocalization;

public class BeginnersPackagePopupController : PopupBase
{
	/// <summary>
	/// Reward counts and ship key, also read by the bought popup, so both screens show the same
	/// amounts.
	/// </summary>
	public static readonly int cGoldCount = 200;
	public static readonly int cDollarsCount = 400000;
	public static readonly int cShipRepairCount = 5;
	public static readonly int cAcceleratorCount = 7;
	public static readonly string cShip = "Mahan";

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
		// Fills {0} of the localized message with "400%" and upper-cases the result.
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
		// Clones the template star at child 0 once per extra star, so 3 stars end up as 3
		// children.
		for (int i = 1; i < shipData.GetStarsCount(); i++)
		{
			Instantiate(mShipStars.GetChild(0)).SetParent(mShipStars, false);
		}

		float price = InAppManager.Instance.GetRawPrice(InAppManager.beginner_offer);
		string currency = InAppManager.Instance.GetPriceCurrency(InAppManager.beginner_offer);
		// The regular price shown is four times the raw store price, for example 2.00 becomes
		// 8.00.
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
		// Passes OnCloseTriggered as the purchase callback, so the popup closes when InAppManager
		// calls it back.
		InAppManager.Instance.Purchase(InAppManager.beginner_offer, OnCloseTriggered);
	}
}
