/*
 * Shows anti-aircraft gun stats for the ship currently selected in the store scroller, using four
 * fixed UI rows. Update polls the scroller each frame and rebuilds only when the ship name
 * changes. It collects the secondary-gun classes whose first option is anti-aircraft into
 * mAntiAircraftClasses, turns on that many rows from the top and hides the rest. SetClassData maps
 * a row to its widgets and fills the title and damage bar from the player's chosen option and
 * upgrade. The bars are measured against global bounds loaded in Awake.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class StoreAntiAircraftGuns : MonoBehaviour
{

    [SerializeField] private StoreShipsScroller     mShipsScroller;

    [SerializeField] private GameObject             mSpace;
    [SerializeField] private GameObject             mCaption;

    [SerializeField] private GameObject             mClassA;
    [SerializeField] private Text                   mClassATitle;
    [SerializeField] private StoreProgress          mClassADPS;
    
    /// <summary>
    /// Rows B to D each have a spacer object that is toggled together with the row.
    /// </summary>
    [SerializeField] private GameObject             mClassBSpace;
    [SerializeField] private GameObject             mClassB;
    [SerializeField] private Text                   mClassBTitle;
    [SerializeField] private StoreProgress          mClassBDPS;

    [SerializeField] private GameObject             mClassCSpace;
    [SerializeField] private GameObject             mClassC;
    [SerializeField] private Text                   mClassCTitle;
    [SerializeField] private StoreProgress          mClassCDPS;

    [SerializeField] private GameObject             mClassDSpace;
    [SerializeField] private GameObject             mClassD;
    [SerializeField] private Text                   mClassDTitle;
    [SerializeField] private StoreProgress          mClassDDPS;


    private string                                  mCurrentShip;

    /// <summary>
    /// Global anti-aircraft level bounds, fetched once. They are passed as the outer range to every
    /// damage bar.
    /// </summary>
    private ShipSecondGunLevel                      mMaxLevel;
    private ShipSecondGunLevel                      mMinLevel;

    /// <summary>
    /// Maps row position to the ship's secondary-gun class index. For example, if classes 0 and 2
    /// are anti-aircraft the list is [0, 2], and row B shows class 2.
    /// </summary>
    private List<int>                               mAntiAircraftClasses;


    void Awake()
    {
        this.mMaxLevel = WeaponsData.Instance.GetSecondGunAntiAircraftMaxLevelData();
        this.mMinLevel = WeaponsData.Instance.GetSecondGunAntiAircraftMinLevelData();

        this.mAntiAircraftClasses    = new List<int>();
    }

    void Update()
    {
        string ship = this.mShipsScroller.GetCurrentShip();

        // mCurrentShip starts null, so the first Update rebuilds unless the scroller also reports
        // null.
        if (ship != this.mCurrentShip)
        {
            this.mCurrentShip = ship;

            ShipData shipData           = ShipsData.Instance.GetShipData(ship);
            int     classCount          = shipData.WeaponClassOptionsCount(ShipWeaponType.SecondGun);

            this.mAntiAircraftClasses.Clear();

            for (int i = 0; i < classCount; i++)
            {
                // A class counts as anti-aircraft based on its first option only. The cast assumes
                // secondary-gun classes hold ShipSecondGunData.
                ShipSecondGunData   classGun     =  (ShipSecondGunData)shipData.GetWeaponClassOptions(ShipWeaponType.SecondGun, i).GetFirstOption();

                if (classGun.GetGunType() == ShipSecondGunType.AntiAircraft)
                    this.mAntiAircraftClasses.Add(i);
            }

            // With no anti-aircraft classes the caption and its spacer are hidden along with all
            // rows.
            this.mSpace.SetActive(this.mAntiAircraftClasses.Count != 0);
            this.mCaption.SetActive(this.mAntiAircraftClasses.Count != 0);

            // The branches turn on rows 0 to Count-1 and hide the rest. Five or more matching
            // classes throw, since only four rows exist.
            if (this.mAntiAircraftClasses.Count == 0)
            {
                this.SetClassData(shipData, false, 0);
                this.SetClassData(shipData, false, 1);
                this.SetClassData(shipData, false, 2);
                this.SetClassData(shipData, false, 3);
            }
            else if (this.mAntiAircraftClasses.Count == 1)
            {
                this.SetClassData(shipData, true, 0);
                this.SetClassData(shipData, false, 1);
                this.SetClassData(shipData, false, 2);
                this.SetClassData(shipData, false, 3);
            }
            else if (this.mAntiAircraftClasses.Count == 2)
            {
                this.SetClassData(shipData, true, 0);
                this.SetClassData(shipData, true, 1);
                this.SetClassData(shipData, false, 2);
                this.SetClassData(shipData, false, 3);
            }
            else if (this.mAntiAircraftClasses.Count == 3)
            {
                this.SetClassData(shipData, true, 0);
                this.SetClassData(shipData, true, 1);
                this.SetClassData(shipData, true, 2);
                this.SetClassData(shipData, false, 3);
            }
            else if (this.mAntiAircraftClasses.Count == 4)
            {
                this.SetClassData(shipData, true, 0);
                this.SetClassData(shipData, true, 1);
                this.SetClassData(shipData, true, 2);
                this.SetClassData(shipData, true, 3);
            }
            else
            {
                CSLog.ThrowException("Unknown classes count: " + classCount);
            }
        }
    }

    private void SetClassData(ShipData shipData, bool active, int classIndex)
    {
        // Row A has no spacer, so space stays null for index 0 and the check below skips it.
        GameObject          obj     = null;
        GameObject          space   = null;
        Text                title   = null;
        StoreProgress       dps     = null;

        if (classIndex == 0)
        {
            obj     = this.mClassA;
            title   = this.mClassATitle;
            dps     = this.mClassADPS;
        }
        else if (classIndex == 1)
        {
            obj     = this.mClassB;
            space   = this.mClassBSpace;
            title   = this.mClassBTitle;
            dps     = this.mClassBDPS;
        }
        else if (classIndex == 2)
        {
            obj     = this.mClassC;
            space   = this.mClassCSpace;
            title   = this.mClassCTitle;
            dps     = this.mClassCDPS;
        }
        else if (classIndex == 3)
        {
            obj     = this.mClassD;
            space   = this.mClassDSpace;
            title   = this.mClassDTitle;
            dps     = this.mClassDDPS;
        }
        else
        {
            CSLog.ThrowException("Unknown class index: " + classIndex);
        }

        obj.SetActive(active);

        // Unity's object test is false for null and destroyed objects alike.
        if (space)
            space.SetActive(active);

        if (active)
        {
            // The title is numbered by row, not by class index. Class index 2 shown in row B is
            // titled "CLASS 2".
            title.text                 = LanguageManager.Instance.GetTextValue("Class").ToUpper() + " " + (classIndex + 1);
            ShipWeaponClassOptions      classGunOptions = shipData.GetWeaponClassOptions(ShipWeaponType.SecondGun, this.mAntiAircraftClasses[classIndex]);

            // level is the name of the option the player has chosen for this class, and upgrade is
            // that option's current upgrade level.
            string              level           = PlayerShipsState.Instance.GetWeaponClassOption(shipData.GetName(), ShipWeaponType.SecondGun, this.mAntiAircraftClasses[classIndex]);
            int                 upgrade         = PlayerShipsState.Instance.GetWeaponClassOptionLevelUnchecked(shipData.GetName(), ShipWeaponType.SecondGun, this.mAntiAircraftClasses[classIndex], level);

            ShipSecondGunData   secondGunData   = (ShipSecondGunData)classGunOptions.GetOption(level);

            // Level 0 is the option's base. kMaxLevel is a per-ship, per-class maximum from
            // WeaponsData, separate from the global bounds in mMinLevel and mMaxLevel.
            ShipSecondGunLevel  kMinLevel       = secondGunData.GetLevel(0);
            ShipSecondGunLevel  kLevel          = secondGunData.GetLevel(upgrade);
            ShipSecondGunLevel  kMaxLevel       = WeaponsData.Instance.GetSecondGunAntiAircraftMaxLevelData(shipData.GetName(), this.mAntiAircraftClasses[classIndex]);

            dps.SetValues(false, 1f, kMinLevel.GetDamage(), kLevel.GetDamage(), kMaxLevel.GetDamage(), this.mMinLevel.GetDamage(), this.mMaxLevel.GetDamage());
        }
    }
}
