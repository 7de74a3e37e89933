/*
 * Colors one cell of the gold card calendar from the card's per-day reward record and the current
 * day index, and turns on the pulse animation only for the current, unclaimed day.
 */
using UnityEngine;
using UnityEngine.UI;

public class GoldCardCalendarDayController : MonoBehaviour {

	[SerializeField] Image mBg;
	[SerializeField] Image mGlow;
	[SerializeField] Image mFrame;
	[SerializeField] Animator mPulsingAnimator;

	[SerializeField] Color mRewardedColor;
	[SerializeField] Color mLostColor;
	[SerializeField] Color mAwaitingColor;
	[SerializeField] Color mUnreachedColor;

	public void SetState(int index, int currentDay) {
		bool rewarded = GameData.Instance.GetGoldCard().DayIsRewarded(index);
		bool pulsing = false;

		// Branch order matters: a rewarded day at or before today wins first, an unrewarded past
		// day is lost, today unrewarded awaits and pulses, later days are unreached; e.g. with
		// currentDay 3, rewarded index 1 is rewarded, unrewarded index 2 is lost, index 3 awaits,
		// index 5 is unreached.
		if(index <= currentDay && rewarded) {
			mBg.color = mRewardedColor;
			mGlow.color = new Color(mRewardedColor.r, mRewardedColor.g, mRewardedColor.b, 0.5f);
		} else if(index < currentDay) {
			mBg.color = mLostColor;
			mGlow.color = new Color(mLostColor.r, mLostColor.g, mLostColor.b, 0.5f);
		} else if(index == currentDay) {
			mBg.color = mAwaitingColor;
			mGlow.color = new Color(mAwaitingColor.r, mAwaitingColor.g, mAwaitingColor.b, 0.5f);
			pulsing = true;
		} else {
			mBg.color = mUnreachedColor;
			mGlow.color = new Color(mUnreachedColor.r, mUnreachedColor.g, mUnreachedColor.b, 0.5f);
			// Only this branch sets the frame color; the other states leave it as it was.
			mFrame.color = new Color(1, 1, 1, 0.12f);
		}

		mPulsingAnimator.SetBool("running", pulsing);
	}
}
