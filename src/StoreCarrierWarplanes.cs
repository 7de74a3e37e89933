/*
 * Shows the carrier-warplane stats of the ship picked in the store scroller. Each frame it
 * compares the scroller's ship with the last one seen. On a change it shows or hides the whole
 * block according to whether the ship has warplane classes, and for a single class it sends HP,
 * torpedo damage, bomb damage and reload time to four StoreProgress bars. Global warplane bounds
 * read in Awake are the scale for every bar.
 */
using UnityEngine;
using SmartLocalization;

public class StoreCarrierWarplanes : MonoBehaviour
{
    [SerializeField]
    private StoreShipsScroller mShipsScroller;

    [SerializeField]
    private GameObject mSpace;

    [SerializeField]
    private GameObject mCaption;

    [SerializeField]
    private GameObject mData;

    [SerializeField]
    private StoreProgress mHP;

    [SerializeField]
    private StoreProgress mTorpedoDamage;

    [SerializeField]
    private StoreProgress mBombDamage;

    [SerializeField]
    private StoreProgress mReloadTime;

    private string mCurrentShip;
    /// <summary>
    /// Stat-wise bounds over all carrier warplanes, shared by all four bars as their scale ends.
    /// </summary>
    private ShipCarrierWarplaneLevel mMaxLevel;
    private ShipCarrierWarplaneLevel mMinLevel;

    void Awake()
    {
        string timeUnit = LanguageManager.Instance.GetTextValue("TimeMeasureUnit");
        mReloadTime.SetMeasurementUnit(timeUnit);

        mMaxLevel = WeaponsData.Instance.GetCarrierWarplaneMaxLevel();
        mMinLevel = WeaponsData.Instance.GetCarrierWarplaneMinLevel();
    }

    void Update()
    {
        string currentShip = mShipsScroller.GetCurrentShip();
        if (currentShip != mCurrentShip)
        {
            mCurrentShip = currentShip;

            ShipData shipData = ShipsData.Instance.GetShipData(currentShip);

            // Find warplane classes
            int warplaneClasses = shipData.WeaponClassOptionsCount(ShipWeaponType.CarrierWarplane);

            mSpace.SetActive(warplaneClasses != 0);
            mCaption.SetActive(warplaneClasses != 0);
            // With zero classes the bars keep the previous ship's values but are hidden along with
            // mData.
            mData.SetActive(warplaneClasses != 0);

            if (warplaneClasses == 0)
            {
                // no data
            }
            else if (warplaneClasses == 1)
            {
                // Only class index 0 is read, because the layout has a single set of bars.
                ShipWeaponClassOptions options = shipData.GetWeaponClassOptions(ShipWeaponType.CarrierWarplane, 0);
                string optionName = PlayerShipsState.Instance.GetWeaponClassOption(shipData.GetName(), ShipWeaponType.CarrierWarplane, 0);
                int currentLevel = PlayerShipsState.Instance.GetWeaponClassOptionLevelUnchecked(shipData.GetName(), ShipWeaponType.CarrierWarplane, 0, optionName);
                ShipCarrierWarplaneData optionData = (ShipCarrierWarplaneData)options.GetOption(optionName);
                ShipCarrierWarplaneLevel start = optionData.GetLevel(0);
                // The option's level data at the player's saved level gives the current value,
                // while level 0 gives the baseline that the increment is measured from.
                ShipCarrierWarplaneLevel current = optionData.GetLevel(currentLevel);
                ShipCarrierWarplaneLevel upgrade = WeaponsData.Instance.GetCarrierWarplaneMaxLevel(shipData.GetName(), 0);
                ShipCarrierWarplaneLevel min = WeaponsData.Instance.GetCarrierWarplaneMinLevel(shipData.GetName(), 0);

                mHP.SetValues(false, 1, start.GetHP(), current.GetHP(), upgrade.GetHP(), mMinLevel.GetHP(), mMaxLevel.GetHP());
                mTorpedoDamage.SetValues(false, 1, start.GetTorpedoDamage(), current.GetTorpedoDamage(), upgrade.GetTorpedoDamage(), mMinLevel.GetTorpedoDamage(), mMaxLevel.GetTorpedoDamage());
                mBombDamage.SetValues(false, 1, start.GetBombDamage(), current.GetBombDamage(), upgrade.GetBombDamage(), mMinLevel.GetBombDamage(), mMaxLevel.GetBombDamage());
                // Reload time is lower-is-better, so its end target comes from the per-ship
                // min-level data rather than the max.
                mReloadTime.SetValues(true, 1, start.GetReloadTime(), current.GetReloadTime(), min.GetReloadTime(), mMinLevel.GetReloadTime(), mMaxLevel.GetReloadTime());
            }
            else
            {
                // A ship with more than one warplane class has no slot in this panel and is
                // reported through CSLog.
                CSLog.ThrowException("Unknown classes count: " + warplaneClasses);
            }
        }
    }
}
