using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Currency header of the menu scenes: dollars, gold and platinum balances. A page can hide some of
/// them, as the chests page shows only platinum.
/// </summary>
public class MainMenuCurrency : MonoBehaviour
{
    [SerializeField] private GameObject mDollars;
    [SerializeField] private Text mDollarsText;
    [SerializeField] private GameObject mGold;
    [SerializeField] private Text mGoldText;
    [SerializeField] private GameObject mPlatinum;
    [SerializeField] private Text mPlatinumText;

    private void Update()
    {
        Currency currency = GameData.Instance.GetCurrency();
        mDollarsText.text = StringUtils.GetFormatedInt(currency.Dollars());
        mGoldText.text = StringUtils.GetFormatedInt(currency.Gold());
        mPlatinumText.text = StringUtils.GetFormatedInt(currency.Platinum());
    }

    public void SetCurrencyVisual(bool showDollars, bool showGold, bool showPlatinum)
    {
        mDollars.SetActive(showDollars);
        mGold.SetActive(showGold);
        mPlatinum.SetActive(showPlatinum);
    }
}
