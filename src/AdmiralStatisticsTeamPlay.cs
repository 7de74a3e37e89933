/*
 * Loads the stored team play results once in Start. It shows victories and defeats, plus the share
 * of games won as both a fill amount and a number.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class AdmiralStatisticsTeamPlay : MonoBehaviour {
	[SerializeField] private Image	mVDFill;
	[SerializeField] private Text	mVDRatio;
	[SerializeField] private Text	mVictories;
	[SerializeField] private Text	mDefeats;

	private void	Start() {
		var stats = new StatisticsTeamPlay();
		stats.Load();

		// The sum is computed before the cast to int.
		int allGamesPlayed = (int)(stats.mVictories + stats.mDefeats);

		// With no games played, the bar is full and the ratio shows 1. For 3 victories and 1
		// defeat, it is 3 / 4 = 0.75 for both the fill and the text.
		float VDValue = 1;
		if (allGamesPlayed > 0)
		{
			VDValue = (float)stats.mVictories / allGamesPlayed;
		}
		mVDFill.fillAmount = VDValue;
		mVDRatio.text = StringUtils.GetFormatetFloat(VDValue);
		mVictories.text = StringUtils.GetFormatedInt((int)stats.mVictories);
		mDefeats.text = StringUtils.GetFormatedInt((int)stats.mDefeats);
	}
}
