/*
 * Shows the player's level as a number, an icon and a localized caption. It also fills a progress
 * bar showing how far the current rank points sit between this level's threshold and the next one.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

using SmartLocalization;

public class AdmiralStatisticsRank : MonoBehaviour {
	[SerializeField] private Text	mBigRank;
	[SerializeField] private RankIconController	mRankIconController;
	[SerializeField] private Text	mBottomRank;
	[SerializeField] private Image	mProgressFill;
	[SerializeField] private Text	mRankPoints;

	private void	Start() {
		var playerData = GameData.Instance.GetPlayerData();
		int currentLevel = playerData.CurrentLevel();

		int prevRankUpValue = playerData.GetLevelRank(currentLevel);
		// The upper bound is one less than the next level's threshold. With thresholds of 1000 for
		// the current level and 2000 for the next, the bound is 1999.
		int nextRankUpValue = playerData.GetLevelRank(currentLevel + 1) - 1;

		int currentRank = playerData.Rank();

		mBigRank.text = currentLevel.ToString();
		mRankIconController.SetLevel(currentLevel);
		mBottomRank.text = LanguageManager.Instance.GetTextValue("Rank").ToUpper() + " " + currentLevel;
		// Continuing that example, 1500 rank points fill (1500 − 1000) / (1999 − 1000) = 500 / 999
		// ≈ 0.50 of the bar. The text then reads the formatted 1500 " / " the formatted 1999.
		mProgressFill.fillAmount = (float)(currentRank - prevRankUpValue) / (float)(nextRankUpValue - prevRankUpValue);
		mRankPoints.text = StringUtils.GetFormatedInt(currentRank) + " / " + StringUtils.GetFormatedInt(nextRankUpValue);
	}
}
