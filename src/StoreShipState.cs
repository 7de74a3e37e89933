/*
 * Each frame chooses which store action panels to show for the current ship and toggles each
 * GameObject only when its state differs. The checks run in priority order: acquired (purchased,
 * plus the timer if rented), daily-reward prize, chest-only, locked by level. In every other case
 * it shows buy-forever, with rent buttons for non-premium ships.
 */
using UnityEngine;

public class StoreShipState : MonoBehaviour {

	[SerializeField] GameObject mRentTimer = null;
	[SerializeField] GameObject mRentingButtons = null;
	[SerializeField] GameObject mBuyForeverButton = null;
	[SerializeField] GameObject mGetFromChestButton = null;
	[SerializeField] GameObject mPurchasedButton = null;
	[SerializeField] GameObject mLevelNeededButton = null;
	[SerializeField] GameObject mGetItInDailyRewardButton = null;
	[SerializeField] StoreShipsScroller mShipsScroller = null;

	void Update() {
		string ship = mShipsScroller.GetCurrentShip();
		ShipData shipData = ShipsData.Instance.GetShipData(ship);
		bool showTimer = false;
		bool showRentButtons = false;
		bool showBuyForeverButton = false;
		bool showPurchased = false;
		bool showLevelNeeded = false;
		bool showGetItInDailyReward = false;
		bool showGetFromChest = false;
		// Order matters: an owned ship shows as purchased even if it is also a daily-reward prize
		// or chest-only.
		if (PlayerShipsState.Instance.IsAcquired(ship)) {
			showPurchased = true;
			showTimer = PlayerShipsState.Instance.IsRented(ship);
		} else if (shipData.GetShipWeekInDailyReward() != ShipWeekInDailyReward.NotDailyRewardPrize) {
			showGetItInDailyReward = true;
		} else if (shipData.IsChestOnly() == true) {
			showGetFromChest = true;
		} else if (PlayerShipsState.Instance.IsUnlockedByLevel(ship) == false) {
			showLevelNeeded = true;
		} else {
			showBuyForeverButton = true;
			showRentButtons = !shipData.IsPremium();
		}
		// SetActive is called only on a change, since this runs every frame.
		if (mRentTimer.activeSelf != showTimer) {
			mRentTimer.SetActive(showTimer);
		}
		if (mRentingButtons.activeSelf != showRentButtons) {
			mRentingButtons.SetActive(showRentButtons);
		}
		if (mBuyForeverButton.activeSelf != showBuyForeverButton) {
			mBuyForeverButton.SetActive(showBuyForeverButton);
		}
		if (mGetFromChestButton.activeSelf != showGetFromChest) {
			mGetFromChestButton.SetActive(showGetFromChest);
		}
		if (mPurchasedButton.activeSelf != showPurchased) {
			mPurchasedButton.SetActive(showPurchased);
		}
		if (mLevelNeededButton.activeSelf != showLevelNeeded) {
			mLevelNeededButton.SetActive(showLevelNeeded);
		}
		if (mGetItInDailyRewardButton.activeSelf != showGetItInDailyReward) {
			mGetItInDailyRewardButton.SetActive(showGetItInDailyReward);
		}
	}
}
