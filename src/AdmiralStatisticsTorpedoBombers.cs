using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Loads the stored torpedo bomber statistics once in Start and fills six Text fields. Accuracy is
/// derived from hits as a percentage of torpedoes thrown.
/// </summary>
public class AdmiralStatisticsTorpedoBombers : MonoBehaviour {
	[SerializeField] private Text	mLaunched;
	[SerializeField] private Text	mLost;
	[SerializeField] private Text	mThrew;
	[SerializeField] private Text	mAccuracy;
	[SerializeField] private Text	mKills;
	[SerializeField] private Text	mDamage;

	private void	Start() {
		var stats = new StatisticsTorpedoBombers();
		stats.Load();

		// Accuracy stays 0 when nothing was thrown. Otherwise 5 hits out of 20 thrown give 5 / 20
		// × 100 = 25, followed by "%".
		float accuracyValue = 0;
		if (stats.mThrew > 0)
			accuracyValue = (float)stats.mHits / (float)stats.mThrew * 100.0f;

		mLaunched.text = StringUtils.GetFormatedInt((int)stats.mLaunched);
		mLost.text = StringUtils.GetFormatedInt((int)stats.mLost);
		mThrew.text = StringUtils.GetFormatedInt((int)stats.mThrew);
		mAccuracy.text = StringUtils.GetFormatetFloat(accuracyValue) + "%";
		mKills.text = StringUtils.GetFormatedInt((int)stats.mKills);
		mDamage.text = StringUtils.GetFormatedLong((uint)stats.mDamage);
	}
}
