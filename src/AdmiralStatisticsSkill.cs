/*
 * Loads the stored skill statistics once in Start and writes the kill/death ratio, kills, deaths,
 * damage and play time into five Text fields.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class AdmiralStatisticsSkill : MonoBehaviour {
	[SerializeField] private Text	mKDRatio;
	[SerializeField] private Text	mKills;
	[SerializeField] private Text	mDeaths;
	[SerializeField] private Text	mDamage;
	[SerializeField] private Text	mTime;

	private void	Start() {
		var stats = new StatisticsSkill();
		stats.Load();

		// With zero deaths the ratio is shown as 1.0 whatever the kill count. Otherwise 10 kills
		// and 4 deaths give 2.5.
		float kdValue = (stats.mDeaths == 0 ? 1.0f : (float)stats.mKills / (float)stats.mDeaths);

		mKDRatio.text = StringUtils.GetFormatetFloat(kdValue);
		mKills.text = StringUtils.GetFormatedInt((int)stats.mKills);
		mDeaths.text = StringUtils.GetFormatedInt((int)stats.mDeaths);
		mDamage.text = StringUtils.GetFormatedLong((uint)stats.mDamage);
		// mTime is read as seconds: 90061 seconds becomes a TimeSpan of 1 day, 1 hour, 1 minute
		// and 1 second before it is formatted with days.
		mTime.text = StringUtils.GetFullFormatedTimeSpanWithDays(new TimeSpan(0, 0, (int)stats.mTime));
	}
}
