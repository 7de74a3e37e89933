/*
 * Loads the stored main gun statistics once in Start and writes shots, kills and damage into three
 * Text fields. Damage is cast to uint before GetFormatedLong.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class AdmiralStatisticsMainGuns : MonoBehaviour {
	[SerializeField] private Text	mShots;
	[SerializeField] private Text	mKills;
	[SerializeField] private Text	mDamage;

	private void	Start() {
		var stats = new StatisticsMainGuns();
		stats.Load();

		mShots.text = StringUtils.GetFormatedInt((int)stats.mShots);
		mKills.text = StringUtils.GetFormatedInt((int)stats.mKills);
		mDamage.text = StringUtils.GetFormatedLong((uint)stats.mDamage);
	}
}
