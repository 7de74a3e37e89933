/*
 * Drives the buy-forever button for the ship the store scroller shows. Update refreshes the price
 * display only when the selected ship changes, and OnTriggered charges the matching in-game
 * currency or starts an in-app purchase. A paid in-game purchase goes through Aquire, which marks
 * the ship purchased, equips it, logs analytics and shows the bought popup. If the price can't be
 * paid, it plays a sound and sends the player to the market or to the platinum popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreBuyForeverButton : MonoBehaviour {

	[SerializeField] GameObject mRegularShip = null;
	[SerializeField] GameObject mPremiumShip = null;
	[SerializeField] Text mRegularPrice = null;
	[SerializeField] Text mPremiumPrice = null;
	[SerializeField] GameObject mGoldCurrencyIcon = null;
	[SerializeField] GameObject mDollarsCurrencyIcon = null;
	[SerializeField] AudioClip mNoMoneySound = null;
	[SerializeField] StoreShipsScroller mShipsScroller = null;
	[SerializeField] GameObject mShipBoughtPopup = null;

	/// <summary>
	/// Name of the ship whose price is shown; it starts null, so the first Update fills the display
	/// for any non-null ship name.
	/// </summary>
	string mLastShip;

	void Update() {
		string currentShip = mShipsScroller.GetCurrentShip();
		if (currentShip != mLastShip) {
			mLastShip = currentShip;
			ShipData ship = ShipsData.Instance.GetShipData(currentShip);
			bool isPremium = ship.IsPremium();
			mPremiumShip.SetActive(isPremium);
			mRegularShip.SetActive(!isPremium);
			// Premium ships show InAppManager's price for their product ID. Others show a
			// formatted amount with only their currency's icon enabled, so a platinum price shows
			// neither icon.
			if (isPremium == true) {
				mPremiumPrice.text = InAppManager.Instance.GetPrice(ship.GetProductID());
			} else {
				mRegularPrice.text = StringUtils.GetFormatedInt(ship.GetPurchasePrice().GetValue());
				mGoldCurrencyIcon.SetActive(ship.GetPurchasePrice().GetCurrency() == PriceCurrency.Gold);
				mDollarsCurrencyIcon.SetActive(ship.GetPurchasePrice().GetCurrency() == PriceCurrency.Dollars);
			}
		}
	}

	public void OnTriggered() {
		ShipData ship = ShipsData.Instance.GetShipData(mShipsScroller.GetCurrentShip());
		Price price = ship.GetPurchasePrice();
		switch (price.GetCurrency()) {
			case PriceCurrency.Gold: {
					// The balance is spent only when it covers the price; a balance equal to the
					// price counts as enough.
					if (price.GetValue() <= GameData.Instance.GetCurrency().Gold()) {
						GameData.Instance.GetCurrency().SpendGold(price.GetValue());
						Aquire();
					} else {
						Sound2DManager.Instance.PlaySFX(mNoMoneySound);
						MarketTabs.SetCurrentTab(MarketTabs.Tab.Gold);
						MySceneManager.PushScene(Scenes.MARKET_SCENE);
					}
				}
				break;
			case PriceCurrency.Dollars: {
					if (price.GetValue() <= GameData.Instance.GetCurrency().Dollars()) {
						GameData.Instance.GetCurrency().SpendDollars(price.GetValue());
						Aquire();
					} else {
						Sound2DManager.Instance.PlaySFX(mNoMoneySound);
						MarketTabs.SetCurrentTab(MarketTabs.Tab.Dollars);
						MySceneManager.PushScene(Scenes.MARKET_SCENE);
					}
				}
				break;
			case PriceCurrency.Platinum: {
					if (price.GetValue() <= GameData.Instance.GetCurrency().Platinum()) {
						GameData.Instance.GetCurrency().SpendPlatinum(price.GetValue());
						Aquire();
					} else {
						Sound2DManager.Instance.PlaySFX(mNoMoneySound);
						PopupsManager.Instance.ShowPopup(InAppManager.Instance.GetPlatinumPopup().gameObject);
					}
				}
				break;
			case PriceCurrency.Premium: {
					// Premium ships go through InAppManager with an empty callback; no balance is
					// checked or spent here.
					InAppManager.Instance.Purchase(ship.GetProductID(), delegate() { });
				}
				break;
			default:
				CSLog.ThrowException("Unknown currency:" + price.GetCurrency());
				break;
		}
	}

	void Aquire() {
		string shipName = mShipsScroller.GetCurrentShip();
		PlayerShipsState.Instance.SetPurchased(shipName, true);
		PlayerShipsState.Instance.SetCurrentInUseShip(shipName);
		AnalyticsManager.Instance.OneParameterEvent("ship_purchase", "ship_name", shipName);
		GameObject popup = PopupsManager.Instance.ShowPopup(mShipBoughtPopup);
		popup.GetComponent<ShipBoughtPopupController>().SetState(shipName);
	}
}
