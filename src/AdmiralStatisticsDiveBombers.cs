/*
 * Loads the stored dive bomber statistics once in Start and fills six Text fields. Accuracy is the
 * only derived value: hits as a percentage of bombs thrown.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class AdmiralStatisticsDiveBombers : MonoBehaviour {
	[SerializeField] private Text	mLaunched;
	[SerializeField] private Text	mLost;
	[SerializeField] private Text	mThrew;
	[SerializeField] private Text	mAccuracy;
	[SerializeField] private Text	mKills;
	[SerializeField] private Text	mDamage;

	private void	Start() {
		var stats = new StatisticsDiveBombers();
		stats.Load();

		// Accuracy stays 0 when nothing was thrown, which avoids a division by zero. Otherwise 3
		// hits out of 12 thrown gives 3 / 12 × 100 = 25, shown with a "%" suffix.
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
