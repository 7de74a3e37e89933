/*
 * Shows how many main gun, secondary gun and torpedo spots the scroller's current ship has. Each
 * Update recounts all three. A group's visibility and text change only when its count differs from
 * the one last shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreShipWeapons : MonoBehaviour
{
    [SerializeField] GameObject mMainGuns;
    [SerializeField] GameObject mSecondGuns;
    [SerializeField] GameObject mTorpedoes;

    [SerializeField] Text mMainGunText;
    [SerializeField] Text mSecondGunText;
    [SerializeField] Text mTorpedoText;

    [SerializeField] StoreShipsScroller mShipsScroller;

    /// <summary>
    /// These start at -1 so the first Update sees a change and writes every group, including hiding
    /// the ones with zero spots.
    /// </summary>
    int mLastMainGuns = -1;
    int mLastSecondGuns = -1;
    int mLastTorpedoes = -1;

    #region Unity
    void Update()
    {
        string shipName = mShipsScroller.GetCurrentShip();
        ShipData shipData = ShipsData.Instance.GetShipData(shipName);

        int mainGunsCount = shipData.TotalSpotsCount(ShipWeaponType.MainGun);
        if (mainGunsCount != mLastMainGuns)
        {
            mLastMainGuns = mainGunsCount;

            // A ship with no spots of this kind hides the whole group; otherwise the label reads
            // like X4 for four spots.
            if (mLastMainGuns > 0)
            {
                mMainGuns.SetActive(true);
                mMainGunText.text = "X" + mLastMainGuns;
            }
            else
            {
                mMainGuns.SetActive(false);
            }
        }

        // Secondary guns and torpedoes follow the same compare, cache and show-or-hide pattern.
        int secondGunsCount = shipData.TotalSpotsCount(ShipWeaponType.SecondGun);
        if (secondGunsCount != mLastSecondGuns)
        {
            mLastSecondGuns = secondGunsCount;

            if (mLastSecondGuns > 0)
            {
                mSecondGuns.SetActive(true);
                mSecondGunText.text = "X" + mLastSecondGuns;
            }
            else
            {
                mSecondGuns.SetActive(false);
            }
        }

        int torpedoesCount = shipData.TotalSpotsCount(ShipWeaponType.Torpedo);
        if (torpedoesCount != mLastTorpedoes)
        {
            mLastTorpedoes = torpedoesCount;

            if (mLastTorpedoes > 0)
            {
                mTorpedoes.SetActive(true);
                mTorpedoText.text = "X" + mLastTorpedoes;
            }
            else
            {
                mTorpedoes.SetActive(false);
            }
        }
    }
    #endregion
}
