/*
 * Sells shells in packs of 100 for the shell type selected in the workshop, in the single currency
 * set on this component. Update shows the content only while a shell button is selected and keeps
 * the price and label current. OnTriggered checks the balance and charges it, and Aquire then adds
 * the pack to the current ship's stock.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class WorkShopBuyShellsButton : MonoBehaviour
{
    private const int PACK_SIZE = 100;

    [SerializeField] private GameObject mContent;
    [SerializeField] private PriceCurrency mCurrency;
    [SerializeField] private Text mShellsCountText;
    [SerializeField] private Text mPriceText;
    [SerializeField] private AudioClip mNoMoneySound;
    [SerializeField] private AudioClip mBuySuccessfulSound;

    [SerializeField] private WorkShopSceneController mWorkShopController;

    private int mLastPrice = int.MaxValue;
    /// <summary>
    /// int.MaxValue sentinels make the first visible frame write both texts.
    /// </summary>
    private int mLastShellType = int.MaxValue;

    void Update()
    {
        WorkShopShellButton shellButton = mWorkShopController.GetCurrentShellButton();

        bool shouldBeActive = false;
        if (shellButton)
        {
            shouldBeActive = true;

            int price = GetPrice();
            if (mLastPrice != price)
            {
                mLastPrice = price;
                mPriceText.text = StringUtils.GetFormatedInt(mLastPrice);
            }

            ShellType shellType = shellButton.GetShellType();
            if (shellType != (ShellType)mLastShellType)
            {
                mLastShellType = (int)shellType;

                string shellName = ShellTypeMethods.GetNameKey(shellType);

                // The label shows the pack size above the localized shell name.
                mShellsCountText.text = PACK_SIZE + "\n" + LanguageManager.Instance.GetTextValue(shellName).ToUpper();
            }
        }

        mContent.SetActive(shouldBeActive);
    }

    public void OnTriggered()
    {
        WorkShopShellButton shellButton = mWorkShopController.GetCurrentShellButton();

        Ship currentShip = MenuShipController.Instance.GetCurrentShip();
        if (!currentShip)
        {
            return;
        }

        // Purchases are refused silently once the ship holds more than 15000 shells of this type.
        if (GameData.Instance.GetShells().ShellsCount(currentShip.GetName(), shellButton.GetShellType()) > 15000)
        {
            return;
        }

        // The price is recomputed at purchase time, so it matches what Update displays.
        int price = GetPrice();

        switch (mCurrency)
        {
            case PriceCurrency.Dollars:
                if (price <= GameData.Instance.GetCurrency().Dollars())
                {
                    GameData.Instance.GetCurrency().SpendDollars(price);

                    Aquire();
                }
                else
                {
                    Sound2DManager.Instance.PlaySFX(mNoMoneySound);
                    MarketTabs.SetCurrentTab(MarketTabs.Tab.Dollars);
                    MySceneManager.PushScene(Scenes.MARKET_SCENE, null);
                }

                break;
            case PriceCurrency.Gold:
                if (price <= GameData.Instance.GetCurrency().Gold())
                {
                    GameData.Instance.GetCurrency().SpendGold(price);

                    Aquire();
                }
                else
                {
                    Sound2DManager.Instance.PlaySFX(mNoMoneySound);
                    MarketTabs.SetCurrentTab(MarketTabs.Tab.Gold);
                    MySceneManager.PushScene(Scenes.MARKET_SCENE, null);
                }

                break;
            default:
                // Any currency other than dollars or gold is reported through CSLog.
                CSLog.ThrowException("Unknown currency:" + mCurrency);
                break;
        }
    }

    private void Aquire()
    {
        Ship currentShip = MenuShipController.Instance.GetCurrentShip();
        WorkShopShellButton currentShellButton = mWorkShopController.GetCurrentShellButton();

        // The pack is credited to the current ship, by name, for the selected shell type.
        GameData.Instance.GetShells().EarnShells(currentShip.GetName(), currentShellButton.GetShellType(), PACK_SIZE);

        Sound2DManager.Instance.PlaySFX(mBuySuccessfulSound);
    }

    /// <summary>
    /// Both currencies come from the ship's per-shell dollar price: the dollar price is 100 times
    /// it, and the gold price is 100 times it times 0.0005, rounded up. For example, a per-shell
    /// price of 30 gives 3000 dollars or ceil(1.5) = 2 gold.
    /// </summary>
    private int GetPrice()
    {
        Ship currentShip = MenuShipController.Instance.GetCurrentShip();
        WorkShopShellButton currentShellButton = mWorkShopController.GetCurrentShellButton();

        if (mCurrency == PriceCurrency.Dollars)
        {
            return PACK_SIZE * currentShip.GetShipData().GetShellDollarsPrice(currentShellButton.GetShellType());
        }
        else if (mCurrency == PriceCurrency.Gold)
        {
            return Mathf.CeilToInt(PACK_SIZE * currentShip.GetShipData().GetShellDollarsPrice(currentShellButton.GetShellType()) * 0.0005f);
        }
        else
        {
            // Other currencies are reported and priced at 0.
            CSLog.ThrowException("Unknown price currency: " + mCurrency);
            return 0;
        }
    }
}
