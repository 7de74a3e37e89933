/*
 * Shows and handles the buy-forever control for the weapon option currently selected in the
 * workshop. Update polls the selected weapon button and the current ship each frame, and it shows
 * the content only while that option is not yet owned, along with its level-0 price and currency
 * icon. OnTriggered charges that price to the matching balance and calls Aquire, which records the
 * purchase, equips the option and notifies the progress panel. When funds are short it opens the
 * market scene, or the platinum popup for platinum.
 */
using UnityEngine;
using UnityEngine.UI;

public class WorkShopBuyForeverButton : MonoBehaviour
{
    [SerializeField] private GameObject mContent;
    [SerializeField] private Text mPriceText;
    [SerializeField] private Image mGoldCurrencyIcon;
    [SerializeField] private Image mDollarsCurrencyIcon;
    [SerializeField] private AudioClip mNoMoneySound;
    [SerializeField] private AudioClip mBuySuccessfulSound;

    [SerializeField] private WorkShopSceneController mWorkShopController;
    [SerializeField] private WorkShopProgresses mWorkShopProgresses;

    /// <summary>
    /// int.MaxValue makes the first visible frame write the price text.
    /// </summary>
    private int mLastPrice = int.MaxValue;

    void Update()
    {
        Ship currentShip = MenuShipController.Instance.GetCurrentShip();

        // With no ship loaded, the content is hidden.
        if (!currentShip)
        {
            mContent.SetActive(false);
            return;
        }

        WorkShopWeaponButton currentWeaponButton = mWorkShopController.GetCurrentWeaponButton();
        string shipName = currentShip.GetName();
        ShipData shipData = currentShip.GetShipData();

        bool shouldBeActive = false;
        if (currentWeaponButton)
        {
            // Ships with no options for this weapon type keep the content hidden.
            if (shipData.WeaponClassOptionsCount(currentWeaponButton.GetWeaponType()) > 0)
            {
                ShipWeaponData currentOption = shipData.GetWeaponClassOptions(currentWeaponButton.GetWeaponType(), currentWeaponButton.GetClass()).GetCurrentOption();

                if (!PlayerShipsState.Instance.GetWeaponClassOptionPurchased(shipName, currentWeaponButton.GetWeaponType(), currentWeaponButton.GetClass(), currentOption.GetName()))
                {
                    shouldBeActive = true;

                    // The permanent price is the option's level-0 price.
                    Price price = currentOption.GetLevelPrice(0);

                    // Price text is reformatted only when the value changes, while the currency
                    // icons are set every frame.
                    if (price.GetValue() != mLastPrice)
                    {
                        mLastPrice = price.GetValue();
                        mPriceText.text = StringUtils.GetFormatedInt(mLastPrice);
                    }

                    mGoldCurrencyIcon.gameObject.SetActive(price.GetCurrency() == PriceCurrency.Gold);
                    mDollarsCurrencyIcon.gameObject.SetActive(price.GetCurrency() == PriceCurrency.Dollars);
                }
            }
        }

        mContent.SetActive(shouldBeActive);
    }

    /// <summary>
    /// Expects a ship and a weapon button to be selected, which is the only time Update shows the
    /// content; the option and price are looked up again so the charge matches the current
    /// selection.
    /// </summary>
    public void OnTriggered()
    {
        WorkShopWeaponButton currentWeaponButton = mWorkShopController.GetCurrentWeaponButton();
        Ship currentShip = MenuShipController.Instance.GetCurrentShip();

        ShipData shipData = currentShip.GetShipData();
        ShipWeaponData currentOption = shipData.GetWeaponClassOptions(currentWeaponButton.GetWeaponType(), currentWeaponButton.GetClass()).GetCurrentOption();

        Price price = currentOption.GetLevelPrice(0);

        switch (price.GetCurrency())
        {
            case PriceCurrency.Dollars:
                // The balance is checked before spending, so the charge never exceeds the dollars
                // held.
                if (price.GetValue() <= GameData.Instance.GetCurrency().Dollars())
                {
                    GameData.Instance.GetCurrency().SpendDollars(price.GetValue());

                    Aquire();
                }
                else
                {
                    Sound2DManager.Instance.PlaySFX(mNoMoneySound);
                    // When dollars are short, the market opens on the dollars tab; the gold branch
                    // below does the same for gold.
                    MarketTabs.SetCurrentTab(MarketTabs.Tab.Dollars);
                    MySceneManager.PushScene(Scenes.MARKET_SCENE, null);
                }

                break;
            case PriceCurrency.Gold:
                if (price.GetValue() <= GameData.Instance.GetCurrency().Gold())
                {
                    GameData.Instance.GetCurrency().SpendGold(price.GetValue());

                    Aquire();
                }
                else
                {
                    Sound2DManager.Instance.PlaySFX(mNoMoneySound);
                    MarketTabs.SetCurrentTab(MarketTabs.Tab.Gold);
                    MySceneManager.PushScene(Scenes.MARKET_SCENE, null);
                }

                break;
            case PriceCurrency.Platinum:
                if (price.GetValue() <= GameData.Instance.GetCurrency().Platinum())
                {
                    GameData.Instance.GetCurrency().SpendPlatinum(price.GetValue());

                    Aquire();
                }
                else
                {
					// A platinum shortfall shows the in-app platinum popup instead of opening the
					// market scene.
					Sound2DManager.Instance.PlaySFX(mNoMoneySound);
					GameObject popupInstance = PopupsManager.Instance.ShowPopup (InAppManager.Instance.GetPlatinumPopup ().gameObject);
                }

                break;
            default:
                // Any other currency is reported through CSLog.
                CSLog.ThrowException("Unknown currency:" + price.GetCurrency());
                break;
        }
    }

    /// <summary>
    /// Runs after payment. Marking the option purchased makes Update hide the content, and the
    /// option is also made the ship's active option for that weapon type and class.
    /// </summary>
    private void Aquire()
    {
        Ship currentShip = MenuShipController.Instance.GetCurrentShip();
        WorkShopWeaponButton currentWeaponButton = mWorkShopController.GetCurrentWeaponButton();

        ShipData shipData = currentShip.GetShipData();
        ShipWeaponData currentOption = shipData.GetWeaponClassOptions(currentWeaponButton.GetWeaponType(), currentWeaponButton.GetClass()).GetCurrentOption();

        PlayerShipsState.Instance.SetWeaponClassOptionPurchased(currentShip.GetName(), currentWeaponButton.GetWeaponType(), currentWeaponButton.GetClass(), currentOption.GetName(), true);
        PlayerShipsState.Instance.SetWeaponClassOption(currentShip.GetName(), currentWeaponButton.GetWeaponType(), currentWeaponButton.GetClass(), currentOption.GetName());
        // Analytics records the ship, the weapon type as text, the class index and the option
        // name.
        AnalyticsManager.Instance.FourParameterEvent("weapon_purchase", "ship_name", currentShip.GetName(), "weapon_type", ShipWeaponTypeMethods.AsString(currentWeaponButton.GetWeaponType()), "class_index", currentWeaponButton.GetClass(), "weapon_name", currentOption.GetName());

        mWorkShopProgresses.OnBought();

        Sound2DManager.Instance.PlaySFX(mBuySuccessfulSound);
    }
}
