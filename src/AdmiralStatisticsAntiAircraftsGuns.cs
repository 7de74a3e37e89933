/*
 * Loads the stored anti-aircraft gun statistics once in Start and writes the kills and damage into
 * two Text fields. Damage is cast to uint before it is passed to GetFormatedLong.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class AdmiralStatisticsAntiAircraftsGuns : MonoBehaviour {
	[SerializeField] private Text	mKills;
	[SerializeField] private Text	mDamage;

	private void	Start() {
		var stats = new StatisticsAntiAircraftGuns();
		stats.Load();

		mKills.text = StringUtils.GetFormatedInt((int)stats.mKills);
		mDamage.text = StringUtils.GetFormatedLong((uint)stats.mDamage);
	}
}
