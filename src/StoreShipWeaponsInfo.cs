/*
 * Animates the main gun max damage readout for the scroller's current ship. A ship change restarts
 * a timer and looks up the damage, and ships with zero damage hide the group. For half a second
 * the value and bar follow a ValueLerp. Then the exact value and bar are written once, and updates
 * stop until the next change.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreShipWeaponsInfo : MonoBehaviour
{
    [SerializeField] StoreShipsScroller mShipsScroller;
    [SerializeField] GameObject mMainGuns;
    [SerializeField] Text mMainGunsValue;
    [SerializeField] Image mMainGunsProgress;

    ShipData mLastShip;
    float mLastShipChangeTime;
    bool mStopUpdating;

    ValueLerp mMainGunsMaxDamageValueLerp;
    int mMainGunsMaxDamage;

    #region Unity
    void Start()
    {
        mMainGunsMaxDamageValueLerp = new ValueLerp(0.0f, 0.5f);
    }

    void Update()
    {
        ShipData shipData = ShipsData.Instance.GetShipData(mShipsScroller.GetCurrentShip());

        if (mLastShip != shipData)
        {
            mLastShip = shipData;
            mLastShipChangeTime = Time.time;
            mStopUpdating = false;

            mMainGunsMaxDamage = WeaponsData.Instance.GetMainGunsMaxDamageForShip(mLastShip.GetName());
            mMainGuns.SetActive(mMainGunsMaxDamage > 0);
        }

        if (mLastShip != null && !mStopUpdating && mMainGunsMaxDamage > 0)
        {
            // t passes 1 after 0.5 s; for example, 0.6 s gives 1.2, which snaps to the final
            // values. The bar is damage divided by the largest main gun damage across all ships,
            // so 3000 of 6000 fills half.
            float t = (Time.time - mLastShipChangeTime) / 0.5f;
            if (t > 1.0f)
            {
                mMainGunsValue.text = StringUtils.GetFormatedInt(mMainGunsMaxDamage);
                mMainGunsProgress.fillAmount = (float)mMainGunsMaxDamage / (float)WeaponsData.Instance.GetMainGunsMaxDamageForAll();

                mStopUpdating = true;
                return;
            }

            float mainGunsMaxDamage = mMainGunsMaxDamageValueLerp.Update(mMainGunsMaxDamage);
            mMainGunsValue.text = StringUtils.GetFormatedInt(Mathf.RoundToInt(mainGunsMaxDamage));
            mMainGunsProgress.fillAmount = mainGunsMaxDamage / WeaponsData.Instance.GetMainGunsMaxDamageForAll();
        }
    }
    #endregion
}
