/*
 * Fills the main-gun part of the store's ship panel with up to two classes, A and B, each showing
 * damage and reload-time bars. On a ship change, Update switches the spacer and caption according
 * to whether the ship has main-gun classes, then calls SetClassData for both slots so that unused
 * slots are switched off. Unlike the anti-ship panel, the slot index is passed straight through as
 * the main-gun class index. Global main-gun bounds read in Awake set the scale of every bar.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class StoreMainGuns : MonoBehaviour
{
    [SerializeField]
    private StoreShipsScroller mShipsScroller;

    [SerializeField]
    private GameObject mSpace;

    [SerializeField]
    private GameObject mCaption;


    [SerializeField]
    private GameObject mClassA;

    [SerializeField]
    private Text mClassATitle;

    [SerializeField]
    private StoreProgress mClassADamage;

    [SerializeField]
    private StoreProgress mClassAReloadTime;


    [SerializeField]
    private GameObject mClassBSpace;

    [SerializeField]
    private GameObject mClassB;

    [SerializeField]
    private Text mClassBTitle;

    [SerializeField]
    private StoreProgress mClassBDamage;

    [SerializeField]
    private StoreProgress mClassBReloadTime;

    private string mCurrentShip;
    /// <summary>
    /// Stat-wise bounds over all main guns; every bar is scaled against these rather than against
    /// the current ship.
    /// </summary>
    private ShipMainGunLevel mMaxLevel;
    private ShipMainGunLevel mMinLevel;

    void Awake()
    {
        string timeUnit = LanguageManager.Instance.GetTextValue("TimeMeasureUnit");
        mClassAReloadTime.SetMeasurementUnit(timeUnit);
        mClassBReloadTime.SetMeasurementUnit(timeUnit);

        mMaxLevel = WeaponsData.Instance.GetMainGunMaxLevelData();
        mMinLevel = WeaponsData.Instance.GetMainGunMinLevelData();
    }

    void Update()
    {
        // Refresh work runs only on frames where the selected ship name differs from the last one
        // handled.
        string currentShip = mShipsScroller.GetCurrentShip();
        if (currentShip != mCurrentShip)
        {
            mCurrentShip = currentShip;

            ShipData shipData = ShipsData.Instance.GetShipData(currentShip);

            // Find gun classes
            int mainGunClasses = shipData.WeaponClassOptionsCount(ShipWeaponType.MainGun);

            mSpace.SetActive(mainGunClasses != 0);
            mCaption.SetActive(mainGunClasses != 0);

            // Set data for class of weapon
            if (mainGunClasses == 0)
            {
                // Zero classes turn both slots off, one class shows only A, and two classes show
                // both. Any larger count goes to CSLog, since there are only two widget sets.
                SetClassData(shipData, false, 0);
                SetClassData(shipData, false, 1);
            }
            else if (mainGunClasses == 1)
            {
                SetClassData(shipData, true, 0);
                SetClassData(shipData, false, 1);
            }
            else if (mainGunClasses == 2)
            {
                SetClassData(shipData, true, 0);
                SetClassData(shipData, true, 1);
            }
            else
            {
                CSLog.ThrowException("Unknown classes count: " + mainGunClasses);
            }
        }
    }

    /// <summary>
    /// Picks the widget set for the slot and toggles it and its spacer. When active, it reads the
    /// player's chosen option and saved level for that class from PlayerShipsState.
    /// </summary>
    private void SetClassData(ShipData shipData, bool active, int classIndex)
    {
        GameObject classObject = null;
        GameObject classSpace = null;
        Text classTitle = null;
        StoreProgress classDamage = null;
        StoreProgress classReloadTime = null;

        if (classIndex == 0)
        {
            classObject = mClassA;
            classTitle = mClassATitle;
            classDamage = mClassADamage;
            classReloadTime = mClassAReloadTime;
        }
        else if (classIndex == 1)
        {
            classObject = mClassB;
            classSpace = mClassBSpace;
            classTitle = mClassBTitle;
            classDamage = mClassBDamage;
            classReloadTime = mClassBReloadTime;
        }
        else
        {
            CSLog.ThrowException("Unknown class index: " + classIndex);
        }

        classObject.SetActive(active);
        // Class A has no spacer field, so classSpace is null for slot 0 and this branch is
        // skipped.
        if (classSpace)
        {
            classSpace.SetActive(active);
        }
        if (active)
        {
            // Slot 1 shows the localized class word in upper case followed by the number 2.
            classTitle.text = LanguageManager.Instance.GetTextValue("Class").ToUpper() + " " + (classIndex + 1);

            ShipWeaponClassOptions options = shipData.GetWeaponClassOptions(ShipWeaponType.MainGun, classIndex);
            string optionName = PlayerShipsState.Instance.GetWeaponClassOption(shipData.GetName(), ShipWeaponType.MainGun, classIndex);
            int currentLevel = PlayerShipsState.Instance.GetWeaponClassOptionLevelUnchecked(shipData.GetName(), ShipWeaponType.MainGun, classIndex, optionName);
            ShipMainGunData optionData = (ShipMainGunData)options.GetOption(optionName);
            ShipMainGunLevel start = optionData.GetLevel(0);
            ShipMainGunLevel current = optionData.GetLevel(currentLevel);
            // Damage is higher-is-better and ends at the class's max-level data; reload time ends
            // at its min-level data instead.
            ShipMainGunLevel upgrade = WeaponsData.Instance.GetMainGunMaxLevelData(shipData.GetName(), classIndex);
            ShipMainGunLevel min = WeaponsData.Instance.GetMainGunMinLevelData(shipData.GetName(), classIndex);

            classDamage.SetValues(false, 1, start.GetDamage(), current.GetDamage(), upgrade.GetDamage(), mMinLevel.GetDamage(), mMaxLevel.GetDamage());
            // Passing true for lowerIsBetter switches StoreProgress to its inverted scale, where
            // smaller reload times fill more of the bar.
            classReloadTime.SetValues(true, 1, start.GetReloadTime(), current.GetReloadTime(), min.GetReloadTime(), mMinLevel.GetReloadTime(), mMaxLevel.GetReloadTime());
        }
    }
}
