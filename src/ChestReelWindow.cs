using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Opens a chest: pays for it, draws the prize by the prizes' weights, grants it at once, then
/// runs the reel, which slows down and stops on the prize. A window over the market, toggled
/// active, not a PopupsManager popup.
/// </summary>
public class ChestReelWindow : MonoBehaviour
{
    private static readonly float sSpinTime = 3.0f;
    private static readonly float sFirstStepTime = 0.05f;
    private static readonly int sMultiSpinCount = 10;

    /// <summary>
    /// The reel's cell, which shows prizes going by.
    /// </summary>
    [SerializeField] private ChestReelItem mReelItem;
    /// <summary>
    /// Hidden cell that the won prizes are cloned from, under mPrizesParent.
    /// </summary>
    [SerializeField] private ChestReelItem mPrizeTemplate;
    [SerializeField] private Transform mPrizesParent;
    /// <summary>
    /// Shown once the reel has stopped.
    /// </summary>
    [SerializeField] private GameObject mCloseButton;
    [SerializeField] private AudioClip mPrizeSound;

    private ChestReference mChest;
    private List<ChestProductPlacement> mPrizes = new List<ChestProductPlacement>();
    private List<ChestReelItem> mPrizeItems = new List<ChestReelItem>();
    private bool mSpinning;
    private float mSpinTimeElapsed;
    private float mNextStepTime;

    public void LoadReel(ChestReference chest)
    {
        mChest = chest;
        mSpinning = false;
        mPrizes.Clear();
        foreach (ChestReelItem item in mPrizeItems)
        {
            Destroy(item.gameObject);
        }
        mPrizeItems.Clear();
        mPrizeTemplate.gameObject.SetActive(false);
        mCloseButton.SetActive(true);

        List<ChestProductPlacement> products = chest.GetProducts();
        if (products.Count > 0)
        {
            mReelItem.LoadItem(products[0]);
        }
    }

    public void Spin()
    {
        Open(1);
    }

    /// <summary>
    /// Opens up to ten chests, as many as can be paid for.
    /// </summary>
    public void SpinCount()
    {
        Open(sMultiSpinCount);
    }

    public void OnCloseTriggered()
    {
        gameObject.SetActive(false);
    }

    private void Open(int count)
    {
        int opened = 0;
        for (; opened < count && mChest.PossibleToOpenNow(); opened++)
        {
            Pay();
            ChestProductPlacement prize = PickPrize();
            Grant(prize);
            mPrizes.Add(prize);
            // Each opening of another chest adds its chest bonus points.
            if (mChest.GetSellType() != ChestSellType.Bonus)
            {
                AddBonus(mChest.GetBonusValue());
            }
        }

        if (opened == 0)
        {
            return;
        }

        ChestBonusSlider slider = FindObjectOfType<ChestBonusSlider>();
        if (slider != null)
        {
            if (mChest.GetSellType() != ChestSellType.Bonus)
            {
                slider.OnBonusAdded();
            }
            else
            {
                slider.UpdateChestStatus();
            }
        }

        mSpinning = true;
        mSpinTimeElapsed = 0.0f;
        mNextStepTime = 0.0f;
        mCloseButton.SetActive(false);
    }

    private void Pay()
    {
        Price price = mChest.GetPrice();
        Currency currency = GameData.Instance.GetCurrency();
        switch (price.GetCurrency())
        {
            case PriceCurrency.Dollars:
                currency.SpendDollars(price.GetValue());
                break;
            case PriceCurrency.Gold:
                currency.SpendGold(price.GetValue());
                break;
            case PriceCurrency.Platinum:
                currency.SpendPlatinum(price.GetValue());
                break;
            case PriceCurrency.Free:
                break;
            default:
                CSLog.ThrowException("Unknown chest currency:" + price.GetCurrency());
                break;
        }

        if (mChest.GetSellType() == ChestSellType.Dialy)
        {
            SavedData.Instance.SetDateTime(SaveKeys.GetChestsLastOpenKey(), UnbiasedTime.Instance.Now());
        }
        else if (mChest.GetSellType() == ChestSellType.Bonus)
        {
            // A bonus chest is paid with full chest bonus points.
            AddBonus(-Chests.sMaxBonus);
        }
    }

    private void AddBonus(int points)
    {
        int bonus = GameData.Instance.GetChestBonus().Bonus() + points;
        SavedData.Instance.SetInt(SaveKeys.GetChestBonusKey(), Mathf.Max(0, bonus));
    }

    /// <summary>
    /// A prize of weight 2 is drawn twice as often as one of weight 1.
    /// </summary>
    private ChestProductPlacement PickPrize()
    {
        List<ChestProductPlacement> products = mChest.GetProducts();
        int totalWeight = 0;
        foreach (ChestProductPlacement product in products)
        {
            totalWeight += Mathf.Max(0, product.GetWeight());
        }
        if (totalWeight <= 0)
        {
            return products[MyMath.GetRandomInt(0, products.Count - 1)];
        }

        int roll = MyMath.GetRandomInt(0, totalWeight - 1);
        foreach (ChestProductPlacement product in products)
        {
            roll -= Mathf.Max(0, product.GetWeight());
            if (roll < 0)
            {
                return product;
            }
        }
        return products[products.Count - 1];
    }

    private void Grant(ChestProductPlacement prize)
    {
        int count = prize.GetCount();
        switch (prize.GetProductType())
        {
            case ChestProductType.Ship:
                PlayerShipsState.Instance.SetPurchased(prize.GetName(), true);
                break;
            case ChestProductType.Money:
                GameData.Instance.GetCurrency().EarnDollars(count);
                break;
            case ChestProductType.Gold:
                GameData.Instance.GetCurrency().EarnGold(count);
                break;
            case ChestProductType.Platinum:
                GameData.Instance.GetCurrency().EarnPlatinum(count);
                break;
            case ChestProductType.PremiumAccount:
                // The count is days.
                GameData.Instance.GetPremium().OnPurchase(count);
                break;
            case ChestProductType.Items:
                GameData.Instance.GetItems().EarnItems(GetItemType(prize.GetName()), count);
                break;
            default:
                CSLog.ThrowException("Unknown chest product type:" + prize.GetProductType());
                break;
        }
    }

    private ItemType GetItemType(string itemName)
    {
        switch (itemName)
        {
            case "ShipRepair": return ItemType.ShipRepair;
            case "SpeedIncrease": return ItemType.SpeedIncrease;
            case "Extinguisher": return ItemType.Extinguisher;
            default:
                CSLog.ThrowException("Unknown chest item:" + itemName);
                return ItemType.ShipRepair;
        }
    }

    private void Update()
    {
        if (!mSpinning)
        {
            return;
        }

        mSpinTimeElapsed += Time.deltaTime;
        if (mSpinTimeElapsed >= sSpinTime)
        {
            mSpinning = false;
            ShowPrizes();
        }
        else if (mSpinTimeElapsed >= mNextStepTime)
        {
            // The steps grow longer as the reel comes to a stop.
            List<ChestProductPlacement> products = mChest.GetProducts();
            mReelItem.LoadItem(products[MyMath.GetRandomInt(0, products.Count - 1)]);
            mNextStepTime = mSpinTimeElapsed + sFirstStepTime * (1.0f + 5.0f * mSpinTimeElapsed / sSpinTime);
        }
    }

    private void ShowPrizes()
    {
        mReelItem.LoadItem(mPrizes[mPrizes.Count - 1]);
        foreach (ChestProductPlacement prize in mPrizes)
        {
            ChestReelItem item = Instantiate(mPrizeTemplate);
            item.transform.SetParent(mPrizesParent, false);
            item.LoadItem(prize);
            item.gameObject.SetActive(true);
            mPrizeItems.Add(item);
        }
        Sound2DManager.Instance.PlaySFX(mPrizeSound);
        mCloseButton.SetActive(true);
    }

    /// <summary>
    /// Back closes the window once the reel has stopped. LateUpdate, so the market, which checks
    /// this window in Update, does not also take the same press.
    /// </summary>
    private void LateUpdate()
    {
        if (!mSpinning && Input.GetKeyDown(KeyCode.Escape) && PopupsManager.Instance.ActivePopups() == 0)
        {
            OnCloseTriggered();
        }
    }
}
