/*
 * Fills the anti-ship part of the store's ship panel. It polls the ship scroller every frame, and
 * when the selected ship changes it picks out that ship's second-gun classes whose first option is
 * an anti-ship gun, then shows up to two of them as class A and class B. Each shown class feeds
 * three StoreProgress bars with the level-0, current and best-upgrade values, scaled against
 * global anti-ship bounds loaded once in Awake. mAntiShipClasses is rebuilt on each ship change
 * and maps a display slot to the real second-gun class index that SetClassData reads.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using SmartLocalization;

public class StoreAntiShipGuns : MonoBehaviour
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
    private StoreProgress mClassARange;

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
    private StoreProgress mClassBRange;

    [SerializeField]
    private StoreProgress mClassBDamage;

    [SerializeField]
    private StoreProgress mClassBReloadTime;

    /// <summary>
    /// Starts null, so the first Update refreshes the panel for whatever ship the scroller reports.
    /// </summary>
    private string mCurrentShip;
    /// <summary>
    /// Bounds across all anti-ship second guns, used as the scale of every bar so that different
    /// ships stay comparable.
    /// </summary>
    private ShipSecondGunLevel mMaxLevel;
    private ShipSecondGunLevel mMinLevel;
    private List<int> mAntiShipClasses = new List<int>();

    void Awake()
    {
        string rangeUnite = LanguageManager.Instance.GetTextValue("RangeMeasureUnit");
        string timeUnit = LanguageManager.Instance.GetTextValue("TimeMeasureUnit");
        mClassARange.SetMeasurementUnit(rangeUnite);
        mClassBRange.SetMeasurementUnit(rangeUnite);
        mClassAReloadTime.SetMeasurementUnit(timeUnit);
        mClassBReloadTime.SetMeasurementUnit(timeUnit);

        mMaxLevel = WeaponsData.Instance.GetSecondGunAntiShipMaxLevelData();
        mMinLevel = WeaponsData.Instance.GetSecondGunAntiShipMinLevelData();
    }

    void Update()
    {
        string currentShip = mShipsScroller.GetCurrentShip();
        if (currentShip != mCurrentShip)
        {
            mCurrentShip = currentShip;

            ShipData shipData = ShipsData.Instance.GetShipData(currentShip);

            // Find anti ship classes
            int secondGunClasses = shipData.WeaponClassOptionsCount(ShipWeaponType.SecondGun);
            mAntiShipClasses.Clear();
            // Only the first option of each class decides whether the whole class counts as
            // anti-ship. For example, if classes 0, 1 and 2 have an ordinary, an anti-ship and an
            // anti-ship first option, the list becomes [1, 2].
            for (int i = 0; i < secondGunClasses; ++i)
            {
                ShipSecondGunData iClassData = (ShipSecondGunData)shipData.GetWeaponClassOptions(ShipWeaponType.SecondGun, i).GetFirstOption();
                if (iClassData.GetGunType() == ShipSecondGunType.AntiShip)
                {
                    mAntiShipClasses.Add(i);
                }
            }

            // The spacer and caption hide together when the ship has no anti-ship class.
            mSpace.SetActive(mAntiShipClasses.Count != 0);
            mCaption.SetActive(mAntiShipClasses.Count != 0);

            // Set data for class of weapon
            if (mAntiShipClasses.Count == 0)
            {
                // Both slots are always visited, so a slot left on from the previous ship gets
                // switched off.
                SetClassData(shipData, false, 0);
                SetClassData(shipData, false, 1);
            }
            else if (mAntiShipClasses.Count == 1)
            {
                SetClassData(shipData, true, 0);
                SetClassData(shipData, false, 1);
            }
            else if (mAntiShipClasses.Count == 2)
            {
                SetClassData(shipData, true, 0);
                SetClassData(shipData, true, 1);
            }
            else
            {
                CSLog.ThrowException("Unknown classes count: " + secondGunClasses);
            }
        }
    }

    /// <summary>
    /// Binds slot 0 to the class A widgets and slot 1 to the class B widgets and toggles them. When
    /// active, it fills the title and the three bars from the player's chosen option and level for
    /// the mapped class.
    /// </summary>
    private void SetClassData(ShipData shipData, bool active, int classIndex)
    {
        GameObject classObject = null;
        GameObject classSpace = null;
        Text classTitle = null;
        StoreProgress classRange = null;
        StoreProgress classDamage = null;
        StoreProgress classReloadTime = null;

        if (classIndex == 0)
        {
            classObject = mClassA;
            classTitle = mClassATitle;
            classRange = mClassARange;
            classDamage = mClassADamage;
            classReloadTime = mClassAReloadTime;
        }
        else if (classIndex == 1)
        {
            classObject = mClassB;
            classSpace = mClassBSpace;
            classTitle = mClassBTitle;
            classRange = mClassBRange;
            classDamage = mClassBDamage;
            classReloadTime = mClassBReloadTime;
        }
        else
        {
            CSLog.ThrowException("Unknown class index: " + classIndex);
        }

        classObject.SetActive(active);
        // Only class B has a spacer; for slot 0 classSpace stays null, and Unity's bool conversion
        // skips it.
        if (classSpace)
        {
            classSpace.SetActive(active);
        }
        if (active)
        {
            // Numbers by display slot, not by class index, so slot 0 shows number 1 even when it
            // maps to second-gun class 1.
            classTitle.text = LanguageManager.Instance.GetTextValue("Class").ToUpper() + " " + (classIndex + 1);

            int iAntiShipClass = mAntiShipClasses[classIndex];
            ShipWeaponClassOptions options = shipData.GetWeaponClassOptions(ShipWeaponType.SecondGun, iAntiShipClass);
            string optionName = PlayerShipsState.Instance.GetWeaponClassOption(shipData.GetName(), ShipWeaponType.SecondGun, iAntiShipClass);
            int currentLevel = PlayerShipsState.Instance.GetWeaponClassOptionLevelUnchecked(shipData.GetName(), ShipWeaponType.SecondGun, iAntiShipClass, optionName);
            ShipSecondGunData optionData = (ShipSecondGunData)options.GetOption(optionName);
            ShipSecondGunLevel start = optionData.GetLevel(0);
            ShipSecondGunLevel current = optionData.GetLevel(currentLevel);
            // The higher-is-better bars end at the class's max-level data, while reload time,
            // where lower is better, ends at its min-level data.
            ShipSecondGunLevel upgrade = WeaponsData.Instance.GetSecondGunAntiShipMaxLevelData(shipData.GetName(), iAntiShipClass);
            ShipSecondGunLevel min = WeaponsData.Instance.GetSecondGunAntiShipMinLevelData(shipData.GetName(), iAntiShipClass);

            classRange.SetValues(false, 1, start.GetRange(), current.GetRange(), upgrade.GetRange(), mMinLevel.GetRange(), mMaxLevel.GetRange());
            classDamage.SetValues(false, 1, start.GetDamage(), current.GetDamage(), upgrade.GetDamage(), mMinLevel.GetDamage(), mMaxLevel.GetDamage());
            // Passing true makes the bar scale inversely, so a shorter reload fills more of it.
            classReloadTime.SetValues(true, 1, start.GetReloadTime(), current.GetReloadTime(), min.GetReloadTime(), mMinLevel.GetReloadTime(), mMaxLevel.GetReloadTime());
        }
    }
}
