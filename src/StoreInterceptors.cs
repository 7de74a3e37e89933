/*
 * Shows the interceptor stats of the ship currently selected in the store scroller, refreshing
 * only when the scroller's ship changes. A ship with no interceptor class hides the block. For one
 * class, HP, speed and damage bars are filled from level 0, the player's current level and the
 * per-ship max level, scaled by the interceptor bounds read once in Awake. More than one class is
 * reported through CSLog.
 */
using UnityEngine;
using SmartLocalization;

public class StoreInterceptors : MonoBehaviour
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
    private StoreProgress mSpeed;

    [SerializeField]
    private StoreProgress mDamage;

    private string mCurrentShip;
    private ShipInterceptorLevel mMaxLevel;
    private ShipInterceptorLevel mMinLevel;

    void Awake()
    {
        string timeUnit = LanguageManager.Instance.GetTextValue("SpeedKmMeasureUnit");
        mSpeed.SetMeasurementUnit(timeUnit);

        // Read once in Awake; a ship change does not reload these scale ends.
        mMaxLevel = WeaponsData.Instance.GetInterceptorMaxLevel();
        mMinLevel = WeaponsData.Instance.GetInterceptorMinLevel();
    }

    void Update()
    {
        string currentShip = mShipsScroller.GetCurrentShip();
        if (currentShip != mCurrentShip)
        {
            mCurrentShip = currentShip;

            ShipData shipData = ShipsData.Instance.GetShipData(currentShip);

            // Find interceptor classes
            int interceptorClasses = shipData.WeaponClassOptionsCount(ShipWeaponType.Interceptor);

            mSpace.SetActive(interceptorClasses != 0);
            mCaption.SetActive(interceptorClasses != 0);
            mData.SetActive(interceptorClasses != 0);

            if (interceptorClasses == 0)
            {
                // no data
            }
            else if (interceptorClasses == 1)
            {
                ShipWeaponClassOptions options = shipData.GetWeaponClassOptions(ShipWeaponType.Interceptor, 0);
                string optionName = PlayerShipsState.Instance.GetWeaponClassOption(shipData.GetName(), ShipWeaponType.Interceptor, 0);
                int currentLevel = PlayerShipsState.Instance.GetWeaponClassOptionLevelUnchecked(shipData.GetName(), ShipWeaponType.Interceptor, 0, optionName);
                ShipInterceptorData optionData = (ShipInterceptorData)options.GetOption(optionName);
                ShipInterceptorLevel start = optionData.GetLevel(0);
                // ShipInterceptorData.GetLevel clamps, so a saved level past the last entry shows
                // the top level.
                ShipInterceptorLevel current = optionData.GetLevel(currentLevel);
                // All three stats are higher-is-better, so every bar ends at the per-ship
                // max-level data.
                ShipInterceptorLevel upgrade = WeaponsData.Instance.GetInterceptorMaxLevel(shipData.GetName(), 0);
                ShipInterceptorLevel min = WeaponsData.Instance.GetInterceptorMinLevel(shipData.GetName(), 0);

                mHP.SetValues(false, 1, start.GetHP(), current.GetHP(), upgrade.GetHP(), mMinLevel.GetHP(), mMaxLevel.GetHP());
                // A multiplier other than 1 makes StoreProgress print one decimal: a speed of 25
                // is shown as 90.0, with the increment in the same scale.
                mSpeed.SetValues(false, 3.6f, start.GetSpeed(), current.GetSpeed(), upgrade.GetSpeed(), mMinLevel.GetSpeed(), mMaxLevel.GetSpeed());
                mDamage.SetValues(false, 1, start.GetDamage(), current.GetDamage(), upgrade.GetDamage(), mMinLevel.GetDamage(), mMaxLevel.GetDamage());
            }
            else
            {
                CSLog.ThrowException("Unknown classes count: " + interceptorClasses);
            }
        }
    }
}
