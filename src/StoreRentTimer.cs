/*
 * Displays the rent time left on the store's current ship, rebuilding the text only when the
 * whole-second count changes.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class StoreRentTimer : MonoBehaviour {

	[SerializeField] Text mTime = null;
	[SerializeField] StoreShipsScroller mShipsScroller = null;

	/// <summary>
	/// Starts at int.MaxValue so the first Update writes the text for any realistic remaining time.
	/// </summary>
	int mLastTimer = int.MaxValue;

	void Update() {
		string ship = mShipsScroller.GetCurrentShip();
		TimeSpan remainingTime = PlayerShipsState.Instance.GetRentTimeRemained(ship);
		int seconds = (int)remainingTime.TotalSeconds;
		if (seconds != mLastTimer) {
			mLastTimer = seconds;
			mTime.text = StringUtils.GetFullFormatedTimeSpanWithDays(remainingTime);
		}
	}
}
