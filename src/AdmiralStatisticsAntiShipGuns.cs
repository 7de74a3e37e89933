/*
 * Loads the stored anti-ship gun statistics once in Start and writes shots, kills and damage into
 * three Text fields. The counts are cast to int, and damage is cast to uint before
 * GetFormatedLong.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class AdmiralStatisticsAntiShipGuns : MonoBehaviour {
	[SerializeField] private Text	mShots;
	[SerializeField] private Text	mKills;
	[SerializeField] private Text	mDamage;

	private void	Start() {
		var stats = new StatisticsAntiShipGuns();
		stats.Load();

		mShots.text = StringUtils.GetFormatedInt((int)stats.mShots);
		mKills.text = StringUtils.GetFormatedInt((int)stats.mKills);
		mDamage.text = StringUtils.GetFormatedLong((uint)stats.mDamage);
	}
}
