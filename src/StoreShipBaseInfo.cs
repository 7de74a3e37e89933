/*
 * Every frame, shows the current ship's translated name in upper case, its flag and type icons,
 * and one active star child per star.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreShipBaseInfo : MonoBehaviour {

	[SerializeField] Text mShipNameText = null;
	[SerializeField] Transform mStarsPanel = null;
	[SerializeField] StoreShipsScroller mShipsScroller = null;
	[SerializeField] Image mFlagImage = null;
	[SerializeField] Image mShipTypeIcon = null;

	void Update() {
		ShipData shipData = ShipsData.Instance.GetShipData(mShipsScroller.GetCurrentShip());
		mShipNameText.text = shipData.GetTranslatedFullName().ToUpper();
		for (int i = 0; i < shipData.GetStarsCount(); ++i) {
			mStarsPanel.GetChild(i).gameObject.SetActive(true);
		}
		// The remaining children are hidden, so a 3-star ship on a 5-child panel shows children 0
		// to 2 and hides 3 and 4.
		for (int i = shipData.GetStarsCount(); i < mStarsPanel.childCount; ++i) {
			mStarsPanel.GetChild(i).gameObject.SetActive(false);
		}
		mFlagImage.sprite = ShipFlagMethods.GetIcon(shipData.GetShipFlag());
		mShipTypeIcon.sprite = ShipTypeMethods.GetIcon(shipData.GetShipType());
	}
}
