/*
 * Drives the "buy forever" control for the customization option selected in the scroller. Each
 * frame, Update hides the control unless there is a selected option that the current ship has not
 * yet purchased. When the control is shown, Update picks the premium variant or the regular
 * variant with price text and currency icon. OnTriggered charges dollars or gold when the balance
 * covers the price, and otherwise sends the player to the matching market tab. Premium items go
 * through InAppManager instead. Aquire records the purchase and makes that option the ship's
 * current one. Both read the selection from mCustomizeScroller and the specification type from
 * mWorkShopController at the moment they run.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

public class CustomizeBuyForeverButton : MonoBehaviour {
	[SerializeField] private GameObject mContent;
	[SerializeField] private GameObject mRegularBuy;
	[SerializeField] private GameObject mPremiumBuy;
	[SerializeField] private Text mRegularPriceText;
	[SerializeField] private Text mPremiumPriceText;
	[SerializeField] private Text mPremiumText;
	[SerializeField] private Image mGoldCurrencyIcon;
	[SerializeField] private Image mDollarsCurrencyIcon;
	[SerializeField] private AudioClip mNoMoneySound;
	[SerializeField] private AudioClip mBuySuccessfulSound;
    [SerializeField] private CustomizeSceneController mWorkShopController;
	[SerializeField] private CustomizeSceneScroller mCustomizeScroller;

	/// <summary>
	/// Caches the last regular price shown so the text is only reformatted when the value changes.
	/// Starting at int.MaxValue makes the first regular price differ, so it gets written.
	/// </summary>
	private int mLastPrice = int.MaxValue;

	private void Update() {
		Ship ship = MenuShipController.Instance.GetCurrentShip();
		string shipName = ship.GetName();
		ShipData shipData = ship.GetShipData();

		bool buyForeverEnabled = false;
		CustomizeSceneCustomizeOptionButton selectedOption = mCustomizeScroller.GetSelectedButton();
		// With no selected option, buyForeverEnabled stays false and the whole control is hidden.
		if (selectedOption != null) {
			IShipCustomizationOption customizeOption = selectedOption.GetOption();
			// The purchase check is keyed by the ship's name.
			buyForeverEnabled = !customizeOption.IsPurchased(shipData.GetShip().GetName());

			if (buyForeverEnabled) {
				Price price = customizeOption.GetPrice();

				bool isPremium = price.GetCurrency() == PriceCurrency.Premium;
				mPremiumBuy.SetActive(isPremium);
				mRegularBuy.SetActive(!isPremium);

				// A premium price comes from InAppManager's string for the product id. The caption
				// depends on whether the workshop is on flags, signals or camouflage.
				if (isPremium) {
					string productId = customizeOption.GetProductId();
					mPremiumPriceText.text = InAppManager.Instance.GetPrice(productId);
					CustomizeSpecificationButton specificationButton = mWorkShopController.GetCurrentSpecificationButton();
					if (specificationButton.GetSpecificationType() == ShipCustomizationType.Flags) {
						mPremiumText.text = SmartLocalization.LanguageManager.Instance.GetTextValue("PremiumFlag");
					}
					else if (specificationButton.GetSpecificationType() == ShipCustomizationType.Signals) {
						mPremiumText.text = SmartLocalization.LanguageManager.Instance.GetTextValue("PremiumSignal");
					}
					else if (specificationButton.GetSpecificationType() == ShipCustomizationType.Camouflage) {
						mPremiumText.text = SmartLocalization.LanguageManager.Instance.GetTextValue("PremiumCamo");
					}
					else {
						// Any other specification type is reported through CSLog.ThrowException.
						CSLog.ThrowException("Unknown option");
					}
				}
				else {
					// Premium frames leave mLastPrice unchanged, so switching back to a regular
					// option with the same value keeps the text already written.
					if (mLastPrice != price.GetValue()) {
						mLastPrice = price.GetValue();
						mRegularPriceText.text = StringUtils.GetFormatedInt(mLastPrice);
					}
					// Exactly one icon shows for gold or dollars. Other currencies hide both.
					mGoldCurrencyIcon.gameObject.SetActive(price.GetCurrency() == PriceCurrency.Gold);
					mDollarsCurrencyIcon.gameObject.SetActive(price.GetCurrency() == PriceCurrency.Dollars);
				}
			}
		}
		// This line runs every frame, so the control also disappears as soon as the selected
		// option becomes purchased.
		mContent.SetActive(buyForeverEnabled);
	}

	//
	// Protected.
	//

	public void OnTriggered() {
		Ship ship = MenuShipController.Instance.GetCurrentShip();
		ShipData shipData = ship.GetShipData();

		CustomizeSceneCustomizeOptionButton customizeButton = mCustomizeScroller.GetSelectedButton();
		IShipCustomizationOption option = customizeButton.GetOption();
		Price price = option.GetPrice();

		switch (price.GetCurrency()) {
		case PriceCurrency.Dollars:
			// A price equal to the current balance is affordable. The amount is spent before
			// Aquire records the option.
			if (price.GetValue() <= GameData.Instance.GetCurrency().Dollars()) {
				GameData.Instance.GetCurrency().SpendDollars(price.GetValue());
				Aquire();
			} else {
				// When the balance is too low, the market tab is set before the scene push, so the
				// market opens on the currency that was short. Nothing is spent in this case.
				Sound2DManager.Instance.PlaySFX(mNoMoneySound);
				MarketTabs.SetCurrentTab(MarketTabs.Tab.Dollars);
				MySceneManager.PushScene(Scenes.MARKET_SCENE, null);
			}
			break;
		case PriceCurrency.Gold:
			if (price.GetValue() <= GameData.Instance.GetCurrency().Gold()) {
				GameData.Instance.GetCurrency().SpendGold(price.GetValue());
				Aquire();
			} else {
				Sound2DManager.Instance.PlaySFX(mNoMoneySound);
				MarketTabs.SetCurrentTab(MarketTabs.Tab.Gold);
				MySceneManager.PushScene(Scenes.MARKET_SCENE, null);
			}
			break;
		case PriceCurrency.Premium:
			// Premium options spend no in-game currency. Aquire is deferred to the delegate handed
			// to InAppManager.Purchase.
			InAppManager.Instance.Purchase(option.GetProductId(), delegate() {
				Aquire();
			});
			break;
		default:
			// The currency is cast to int so the message shows its numeric value.
			CSLog.ThrowException("Unknown currency:" + (int)price.GetCurrency());
			break;
		}
	}

	//
	// Private.
	//

	private void Aquire() {
		Ship ship = MenuShipController.Instance.GetCurrentShip();

		CustomizeSpecificationButton specificationButton = mWorkShopController.GetCurrentSpecificationButton();
		CustomizeSceneCustomizeOptionButton customizeButton = mCustomizeScroller.GetSelectedButton();
		IShipCustomizationOption customizeOption = customizeButton.GetOption();
		// The option is first marked as purchased and then set as current for this ship and
		// specification type, both keyed by the option's name.
		PlayerShipsState.Instance.SetCustomizationClassOptionPurchased(ship.GetName(), specificationButton.GetSpecificationType(), customizeOption.GetName(), true);
		PlayerShipsState.Instance.SetCustomizeClassOption(ship.GetName(), specificationButton.GetSpecificationType(), customizeOption.GetName());
		Sound2DManager.Instance.PlaySFX(mBuySuccessfulSound);
	}
}
