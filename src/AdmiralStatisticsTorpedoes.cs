using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Loads the stored torpedo statistics once in Start and fills four Text fields. Here accuracy
/// divides hits by torpedoes launched, not thrown.
/// </summary>
public class AdmiralStatisticsTorpedoes : MonoBehaviour {
	[SerializeField] private Text	mLaunched;
	[SerializeField] private Text	mAccuracy;
	[SerializeField] private Text	mKills;
	[SerializeField] private Text	mDamage;

	private void	Start() {
		var stats = new StatisticsTorpedoes();
		stats.Load();

		// Zero launches leave accuracy at 0. Otherwise 7 hits out of 28 launched give 25, shown
		// with "%".
		float accuracyValue = 0;
		if (stats.mLaunched > 0)
			accuracyValue = (float)stats.mHits / (float)stats.mLaunched * 100.0f;

		mLaunched.text = StringUtils.GetFormatedInt((int)stats.mLaunched);
		mAccuracy.text = StringUtils.GetFormatetFloat(accuracyValue) + "%";
		mKills.text = StringUtils.GetFormatedInt((int)stats.mKills);
		mDamage.text = StringUtils.GetFormatedLong((uint)stats.mDamage);
	}
}
