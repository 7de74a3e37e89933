/*
 * Eases a float toward a target over a fixed time using quadratic in-out easing on Time.time. When
 * the target changes mid-transition, the current eased value becomes the new start, so the motion
 * continues without a jump.
 */
using UnityEngine;

public class ValueLerp {

	private float mStartTime = 0;
	private float mTimeToLerp = 0;

	private float mCurrentTarget = 0;
	private float mLastTarget;

	public ValueLerp(float startValue, float timeToLerp) {
		mCurrentTarget = mLastTarget = startValue;
		mTimeToLerp = timeToLerp;
	}

	public float Update(float target) {
		if(mCurrentTarget != target) {
			mLastTarget = GetCurrentValue();

			mCurrentTarget = target;
			mStartTime = Time.time;
		}

		return GetCurrentValue();
	}

	private float GetCurrentValue() {
		float t = (Time.time - mStartTime) / mTimeToLerp;

		// Once the elapsed time reaches the duration, the exact target is returned; before that,
		// the eased fraction blends from the last start value.
		if(t >= 1) {
			return mCurrentTarget;
		}

		return Mathf.Lerp(mLastTarget, mCurrentTarget, Easing.Quadratic.InOut(t));
	}
}
