using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

/// <summary>
/// Supreme commander bundle offer, the last tier after fleet admiral: gold, cash, platinum, repairs,
/// boosters, extinguishers and a bonus ship. The bought popup reads the same constants.
/// </summary>
public class SupremeCommanderPackagePopupController : PopupBase
{
	public static readonly int cGoldCount = 4000;
	public static readonly int cDollarsCount = 8000000;
	public static readonly int cPlatinumCount = 1000;
	public static readonly int cShipRepairCount = 100;
	public static readonly int cAcceleratorCount = 130;
	public static readonly int cExtinguisherCount = 100;
	public static readonly string cShip = "Montana";

	[SerializeField] private Text mDiscountAmountText;
	[SerializeField] private Text mTimer;
	[SerializeField] private Text mGoldValueText;
	[SerializeField] private Text mDollarsValueText;
	[SerializeField] private Text mPlatinumValueText;
	[SerializeField] private Text mShipRepairValueText;
	[SerializeField] private Text mAcceleratorValueText;
	[SerializeField] private Text mExtinguisherValueText;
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
		// The main menu banner of this offer shows six times the price as the old one.
		mDiscountAmountText.text = string.Format(packageMessage, "600%").ToUpper();
		mGoldValueText.text = "+" + StringUtils.GetFormatedInt(cGoldCount);
		mDollarsValueText.text = "+" + StringUtils.GetFormatedInt(cDollarsCount);
		mPlatinumValueText.text = "+" + StringUtils.GetFormatedInt(cPlatinumCount);
		mShipRepairValueText.text = "+" + StringUtils.GetFormatedInt(cShipRepairCount);
		mAcceleratorValueText.text = "+" + StringUtils.GetFormatedInt(cAcceleratorCount);
		mExtinguisherValueText.text = "+" + StringUtils.GetFormatedInt(cExtinguisherCount);
		ShipData shipData = ShipsData.Instance.GetShipData(cShip);
		mShipIcon.sprite = shipData.GetShipThumbnailIcon();
		mPremiumIcon.SetActive(shipData.IsPremium());
		mShipType.sprite = ShipTypeMethods.GetIcon(shipData.GetShipType());
		mShipName.text = shipData.GetTranslatedFullName().ToUpper();
		mShipFlag.sprite = ShipFlagMethods.GetIcon(shipData.GetShipFlag());
		// Child 0 is the first star and the template of the others.
		for (int i = 1; i < shipData.GetStarsCount(); i++)
		{
			Instantiate(mShipStars.GetChild(0)).SetParent(mShipStars, false);
		}

		float price = InAppManager.Instance.GetRawPrice(InAppManager.supreme_commander_offer);
		string currency = InAppManager.Instance.GetPriceCurrency(InAppManager.supreme_commander_offer);
		mRegularPrice.text = StringUtils.GetFormatetPrice(price * 6f, currency);
		mBuyPrice.text = StringUtils.GetFormatetPrice(price, currency);
	}

	protected override void Update()
	{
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
		// The popup closes once the purchase has been granted.
		InAppManager.Instance.Purchase(InAppManager.supreme_commander_offer, OnCloseTriggered);
	}
}
