/*
 * Lets the player pick a rent length of 1, 7 or 30 days for the scroller's current ship and pay
 * for it. The chosen length lives in mSelectedVariant. Each selection handler sets it and calls
 * ManualUpdate, which redraws the price, currency icon, button states and backgrounds. Update
 * calls ManualUpdate again only when the shown ship changes. OnRentTriggered charges the matching
 * currency before Rent(int) records the rental and equips the ship.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreRentingButtons : MonoBehaviour {

	[SerializeField] Button m1DayButton = null;
	[SerializeField] Button m7DaysButton = null;
	[SerializeField] Button m30DaysButton = null;
	[SerializeField] Text m1DayText = null;
	[SerializeField] Text m7DaysText = null;
	[SerializeField] Text m30DaysText = null;
	[SerializeField] Color mGoldPriceColor = Color.clear;
	[SerializeField] Color mDollarsPriceColor = Color.clear;
	[SerializeField] Color mSelectedVariantBgColor = Color.clear;
	[SerializeField] Color mUnselectedVariantBgColor = Color.clear;
	[SerializeField] Image mRentFor30DaysBg = null;
	[SerializeField] Image mRentFor7DaysBg = null;
	[SerializeField] Image mRentFor1DayBg = null;
	[SerializeField] Text mRentForText = null;
	[SerializeField] Image mGoldIcon = null;
	[SerializeField] Image mDollarsIcon = null;
	[SerializeField] Text mPrice = null;
	[SerializeField] AudioClip mNoMoneySound = null;
	[SerializeField] AudioClip mRentSuccessfulSound = null;
	[SerializeField] StoreShipsScroller mShipsScroller = null;

	/// <summary>
	/// Number of days selected, one of 1, 7 or 30; Start sets it to 1 before the first redraw.
	/// </summary>
	int mSelectedVariant = 0;

	/// <summary>
	/// Null until the first Update, so that frame redraws for the first ship.
	/// </summary>
	string mLastShip;

	void Start() {
		mSelectedVariant = 1;
		m1DayText.text = GetVariantString(1);
		m7DaysText.text = GetVariantString(7);
		m30DaysText.text = GetVariantString(30);

		ManualUpdate();
	}

	void Update() {
		ShipData shipData = ShipsData.Instance.GetShipData(mShipsScroller.GetCurrentShip());
		// Ship names are compared, so the price display is rebuilt only when the ship changes, not
		// every frame.
		if (mLastShip != shipData.GetName()) {
			mLastShip = shipData.GetName();
			ManualUpdate();
		}
	}

	public void OnRentFor30DaysTriggered() {
		mSelectedVariant = 30;
		ManualUpdate();
	}
	
	public void OnRentFor7DaysTriggered() {
		mSelectedVariant = 7;
		ManualUpdate();
	}
	
	public void OnRentFor1DayTriggered() {
		mSelectedVariant = 1;
		ManualUpdate();
	}
	
	public void OnRentTriggered() {
		Rent(mSelectedVariant, GetPrice(mSelectedVariant));
	}

	void ManualUpdate() {
		Price price = GetPrice(mSelectedVariant);
		// Only dollars and gold have icons here; any other currency hides both icons and takes the
		// dollars colour.
		mDollarsIcon.gameObject.SetActive(price.GetCurrency() == PriceCurrency.Dollars);
		mGoldIcon.gameObject.SetActive(price.GetCurrency() == PriceCurrency.Gold);
		mPrice.text = StringUtils.GetFormatedInt(price.GetValue());
		mPrice.color = price.GetCurrency() == PriceCurrency.Gold ? mGoldPriceColor : mDollarsPriceColor;

		// The selected variant's button is made non-interactable, so only the other two lengths
		// can be picked.
		m1DayButton.interactable = mSelectedVariant != 1;
		m7DaysButton.interactable = mSelectedVariant != 7;
		m30DaysButton.interactable = mSelectedVariant != 30;

		mRentFor1DayBg.color = mSelectedVariant == 1 ? mSelectedVariantBgColor : mUnselectedVariantBgColor;
		mRentFor7DaysBg.color = mSelectedVariant == 7 ? mSelectedVariantBgColor : mUnselectedVariantBgColor;
		mRentFor30DaysBg.color = mSelectedVariant == 30 ? mSelectedVariantBgColor : mUnselectedVariantBgColor;
		mRentForText.text = GetVariantString(mSelectedVariant);
	}

	Price GetPrice(int days) {
		ShipData ship = ShipsData.Instance.GetShipData(mShipsScroller.GetCurrentShip());
		// Any value other than 1 or 7 falls through to the 30-day price.
		if (days == 1) {
			return ship.GetRentFor1DayPrice();
		} else if (days == 7) {
			return ship.GetRentFor7DaysPrice();
		} else {
			return ship.GetRentFor30DaysPrice();
		}
	}

	/// <summary>
	/// Charges the price in its own currency and rents only if the balance is at least the price.
	/// E.g. a 500 gold price with 499 gold plays the no-money sound and opens the market's gold tab
	/// instead.
	/// </summary>
	void Rent(int daysToRent, Price price) {
		switch (price.GetCurrency()) {
			case PriceCurrency.Dollars: {
					if (price.GetValue() <= GameData.Instance.GetCurrency().Dollars()) {
						GameData.Instance.GetCurrency().SpendDollars(price.GetValue());
						Rent(daysToRent);
					} else {
						Sound2DManager.Instance.PlaySFX(mNoMoneySound);
						MarketTabs.SetCurrentTab(MarketTabs.Tab.Dollars);
						MySceneManager.PushScene(Scenes.MARKET_SCENE);
					}
				}
				break;
			case PriceCurrency.Gold: {
					if (price.GetValue() <= GameData.Instance.GetCurrency().Gold()) {
						GameData.Instance.GetCurrency().SpendGold(price.GetValue());
						Rent(daysToRent);
					} else {
						Sound2DManager.Instance.PlaySFX(mNoMoneySound);
						MarketTabs.SetCurrentTab(MarketTabs.Tab.Gold);
						MySceneManager.PushScene(Scenes.MARKET_SCENE);
					}
				}
				break;
			// A platinum shortfall opens the in-app platinum popup rather than the market scene.
			case PriceCurrency.Platinum: {
					if (price.GetValue() <= GameData.Instance.GetCurrency().Platinum()) {
						GameData.Instance.GetCurrency().SpendPlatinum(price.GetValue());
						Rent(daysToRent);
					} else {
						Sound2DManager.Instance.PlaySFX(mNoMoneySound);
						PopupsManager.Instance.ShowPopup(InAppManager.Instance.GetPlatinumPopup().gameObject);
					}
				}
				break;
			default:
				CSLog.ThrowException("Unknown currency:" + price.GetCurrency());
				break;
		}
	}

	/// <summary>
	/// Records the rental, makes the ship the one in use, logs ship name and days to analytics and
	/// plays the success sound; callers spend the currency first.
	/// </summary>
	void Rent(int daysToRent) {
		string shipName = mShipsScroller.GetCurrentShip();
		PlayerShipsState.Instance.Rent(shipName, daysToRent);
		PlayerShipsState.Instance.SetCurrentInUseShip(shipName);
		AnalyticsManager.Instance.TwoParameterEvent("ship_rent", "ship_name", shipName, "days", daysToRent);
		Sound2DManager.Instance.PlaySFX(mRentSuccessfulSound);
	}

	string GetVariantString(int days) {
		// Rich-text template: {0} is the day count in a light colour and {1} is the localized unit
		// at size 18. Only 1, 7 and 30 are accepted.
		string sizeString = "<color=#EAEAEAFF>{0}</color> <size=18>{1}</size>";
		if (days == 1) {
			return string.Format(sizeString, 1, SmartLocalization.LanguageManager.Instance.GetTextValue("Day").ToUpper());
		}
		else if (days == 7) {
			return string.Format(sizeString, 7, SmartLocalization.LanguageManager.Instance.GetTextValue("Days").ToUpper());
		}
		else if (days == 30) {
			return string.Format(sizeString, 30, SmartLocalization.LanguageManager.Instance.GetTextValue("Days").ToUpper());
		} else {
			CSLog.ThrowException("Invalid days count:" + days);
		}
		return null;
	}
}
