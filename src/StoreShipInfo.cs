/*
 * Shows the details of the scroller's current ship, polling it every Update. The name, silhouettes
 * and dimension texts are rebuilt only when the ship changes. The durability fill is eased toward
 * the player's stored durability every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class StoreShipInfo : MonoBehaviour
{
    [SerializeField] StoreShipsScroller mShipsScroller;
    [SerializeField] Text mShipName;
    [SerializeField] Image mShipIconBg;
    [SerializeField] Image mShipIconFill;
    [SerializeField] Image mShipIconStroke;
    [SerializeField] Text mDisplacement;
    [SerializeField] Text mLength;
    [SerializeField] Text mBeam;
    [SerializeField] Text mDraft;

    ShipData mLastShip;
    ValueLerp mDurabilityValueLerp;

    #region Unity
    private void Start()
    {
        mDurabilityValueLerp = new ValueLerp(0.0f, 0.5f);
    }

    private void Update()
    {
        ShipData shipData = ShipsData.Instance.GetShipData(mShipsScroller.GetCurrentShip());

        // mLastShip starts null, so the first Update always fills the texts.
        if (mLastShip != shipData)
        {
            mLastShip = shipData;
            mShipName.text = shipData.GetTranslatedFullName().ToUpper();
            mShipIconBg.sprite = shipData.GetShipFillIcon();
            mShipIconFill.sprite = shipData.GetShipFillIcon();
            mShipIconStroke.sprite = shipData.GetShipStrokeIcon();

            var lm = SmartLocalization.LanguageManager.Instance;
            // N1 gives one decimal with group separators, followed by the localized unit. For
            // example, 12345.67 reads as 12,345.7 plus the tonne unit in an English culture.
            mDisplacement.text = string.Format("{0,0:N1}{1}", shipData.GetDisplacement(), lm.GetTextValue("TonneUnit"));
            mLength.text = string.Format("{0,0:N1}{1}", shipData.GetLength(), lm.GetTextValue("MeterUnit"));
            mBeam.text = string.Format("{0,0:N1}{1}", shipData.GetBeam(), lm.GetTextValue("MeterUnit"));
            mDraft.text = string.Format("{0,0:N1}{1}", shipData.GetDraft(), lm.GetTextValue("MeterUnit"));
        }

        int durabilityValue = Mathf.RoundToInt(mDurabilityValueLerp.Update(PlayerShipsState.Instance.GetDurability(shipData.GetName())));
        // Durability is treated as a 0-100 percentage: a smoothed 73.6 rounds to 74 and fills
        // 0.74.
        mShipIconFill.fillAmount = (float)durabilityValue / 100.0f;
    }
    #endregion
}
