/*
 * Once the player ship exists, this collects the current turret at every main gun spot in every
 * main gun class option. It spawns one reload indicator per turret under the indicators parent.
 * Each frame it then shows a timer built from the remaining reload time and rebuilds the text only
 * when the rounded value changes. After the ship dies, it shows "0.0" and stops updating.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class GamePlayShipWeaponsReloadController : MonoBehaviour
{
    [SerializeField]
    private Text mTimer;
    [SerializeField]
    private RectTransform mIndicatorsParent;
    [SerializeField]
    private GamePlayShipWeaponReloadIndicator mWeaponReloadPrefab;

    private bool mInited;
    private bool mStopUpdating;
    private List<TurretInstance> mTurrets;
    private int mLastTimer = -1;

	void Start()
    {
        mTimer.enabled = false;
	}
	
	void Update()
    {
        if (mStopUpdating)
        {
            return;
        }

        if (!Init())
        {
            return;
        }

        Ship ship = GamePlayShipsManager.Instance.GetPlayerShip();
        if (ship.GetState() == ShipState.Dead)
        {
            mStopUpdating = true;
            mTimer.text = "0.0";
            return;
        }

        // min starts at 0. It takes turret 0's remaining time only while that turret is reloading,
        // and later turrets replace it only with smaller values. When all turrets are reloaded it
        // stays 0.
        float min = 0f, value;
        for (int i = 0; i < mTurrets.Count; i++)
        {
            if (!mTurrets[i].IsReloaded())
            {
                value = mTurrets[i].GetReloadTimeRemained();
                if (i == 0)
                {
                    min = value;
                }
                else if (value < min)
                {
                    min = value;
                }
            }
        }

        // Seconds are converted to whole milliseconds, for example 2.37 becomes 2370, and passed
        // to LastDivisible with 100.
        int clampedValue = MyMath.LastDivisible((int)(min * 1000), 100);
        if (clampedValue != mLastTimer)
        {
            mLastTimer = clampedValue;
            mTimer.text = GamePlayStringsPool.Instance.GetTimer(mLastTimer);
        }
	}

    private bool Init()
    {
        if (mInited)
        {
            return true;
        }

        Ship ship = GamePlayShipsManager.Instance.GetPlayerShip();

        if (!ship)
        {
            return false;
        }
        
        mTurrets = new System.Collections.Generic.List<TurretInstance>();

        ShipData data = ship.GetShipData();

        int classOptionsCount = data.WeaponClassOptionsCount(ShipWeaponType.MainGun);
        for (int i = 0; i < classOptionsCount; i++)
        {
            int spotsCount = data.GetWeaponClassOptions(ShipWeaponType.MainGun, i).SpotsCount();
            for (int j = 0; j < spotsCount; j++)
            {
                ShipWeaponSpot spot = data.GetWeaponClassOptions(ShipWeaponType.MainGun, i).GetSpot(j);
                // The cast requires every main gun spot to hold a TurretInstance.
                TurretInstance turret = (TurretInstance)spot.GetCurretWeapon();

                mTurrets.Add(turret);

                GamePlayShipWeaponReloadIndicator indicator = Instantiate(mWeaponReloadPrefab);

                // Passing false keeps the prefab's local layout under the new parent instead of
                // its world position.
                indicator.transform.SetParent(mIndicatorsParent, false);
                indicator.SetTurretToTrack(turret);
            }
        }

        mTimer.enabled = true;
        mInited = true;

        return true;
    }
}
