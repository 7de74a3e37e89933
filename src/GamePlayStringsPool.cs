/*
 * Caches formatted display strings in fixed-size arrays, filled lazily and bucketed by value, so
 * repeated per-frame calls return the same string objects. Units are read once in Awake and built
 * into every cached string. Values past an array's end are formatted fresh on each call.
 */
using UnityEngine;

public class GamePlayStringsPool : MonoBehaviour {

	static GamePlayStringsPool sInstance;
	public static GamePlayStringsPool Instance { get{return sInstance;} }


	string mDistanceMeasurementUnit;
	string mSpeedMeasurementUnit;
	string mWholeSecondMeasurementUnit;

	string[] mDistances = new string[350];
	string[] mSpeeds = new string[700];
	string[] mNegativeSpeeds = new string[250];
	string[] mWholeSecond = new string[400];
	string[] mWholeSecondDelays = new string[400];
	string[] mTimer = new string[600];

	void Awake() {
		sInstance = this;

		mDistanceMeasurementUnit = SmartLocalization.LanguageManager.Instance.GetTextValue("KilometerMeasurementUnit");
		mSpeedMeasurementUnit = ShipSpecificationMethods.GetMeasureUnits(ShipSpecificationType.Speed);
		mWholeSecondMeasurementUnit = SmartLocalization.LanguageManager.Instance.GetTextValue("TimeMeasureUnit");
	}

	public string GetDistance(int meters) {
		// Buckets are 100 metres wide, so 1234 and 1299 both use index 12 and return whichever
		// string was built first.
		int index = meters / 100;
		if (index >= mDistances.Length) {
			return StringUtils.GetFormatetFloat(meters * 0.001f) + mDistanceMeasurementUnit;
		}

		if (mDistances[index] == null) {
			mDistances[index] = StringUtils.GetFormatetFloat(meters * 0.001f) + mDistanceMeasurementUnit;
		}
		return mDistances[index];
	}

	public string GetSpeed(float knPerSec) {
		// Negative speeds use their own array, so -1.5 and 1.5 share index 15 without clashing.
		string[] speeds = knPerSec >= 0 ? mSpeeds : mNegativeSpeeds;

		// Speed buckets are 0.1 wide, so 12.34 and 12.39 both use index 123.
		int index = (int)(Mathf.Abs(knPerSec) * 10);
		if (index >= speeds.Length) {
			return StringUtils.GetFormatetFloat(knPerSec) + mSpeedMeasurementUnit;
		}
		
		if (speeds[index] == null) {
			speeds[index] = StringUtils.GetFormatetFloat(knPerSec) + mSpeedMeasurementUnit;
		}
		return speeds[index];
	}

	public string GetWholeSecond(int seconds) {
		// One entry per whole second, from 0 to 399.
		int index = seconds;
		if (index >= mWholeSecond.Length) {
			return seconds.ToString();
		}
		
		if (mWholeSecond[index] == null) {
			mWholeSecond[index] = seconds.ToString();
		}
		return mWholeSecond[index];
	}

	public string GetWholeSecondDelay(int seconds) {
		int index = seconds;
		if (index >= mWholeSecondDelays.Length) {
			return seconds + mWholeSecondMeasurementUnit;
		}
		
		if (mWholeSecondDelays[index] == null) {
			mWholeSecondDelays[index] = seconds + mWholeSecondMeasurementUnit;
		}
		return mWholeSecondDelays[index];
	}

	public string GetTimer(int milliseconds) {
		// Buckets are 100 ms wide, so 1250 maps to index 12, and values of 60000 ms or more are
		// formatted uncached.
		int index = milliseconds / 100;
		if (index >= mTimer.Length) {
			return StringUtils.GetFormatetFloat(milliseconds * 0.001f);
		}
		
		if (mTimer[index] == null) {
			mTimer[index] = StringUtils.GetFormatetFloat(milliseconds * 0.001f);
		}
		return mTimer[index];
	}

}
