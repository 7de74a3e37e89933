/*
 * Runs a row of five leaderboard tabs from one stored LeaderboardType. Start writes each tab's
 * localized caption and then does a first refresh. Each OnBy…Triggered handler stores its type and
 * then refreshes. A refresh enables or disables every tab's button, swaps its selected and
 * unselected visuals, and tells mList to show the chosen board. OnShowAllTriggered hands the same
 * stored type to SocialBridge, which opens that board outside the scene list.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

using SmartLocalization;

public class AdmiralSceneLeaderboardsButtons : MonoBehaviour {
	// Data.
	private LeaderboardType mLeaderboard;

	// UI.
	[SerializeField] private Button	mByDamageButton;
	[SerializeField] private Text	mByDamageText;
	[SerializeField] private GameObject mByDamageSelected;
	[SerializeField] private GameObject mByDamageUnselected;
	[SerializeField] private Button	mByKillsButton;
	[SerializeField] private Text	mByKillsText;
	[SerializeField] private GameObject mByKillsSelected;
	[SerializeField] private GameObject mByKillsUnselected;
	[SerializeField] private Button mByRankButton;
	[SerializeField] private Text	mByRankText;
	[SerializeField] private GameObject mByRankSelected;
	[SerializeField] private GameObject mByRankUnselected;
	[SerializeField] private Button mByBattlesButton;
	[SerializeField] private Text	mByBattlesText;
	[SerializeField] private GameObject mByBattlesSelected;
	[SerializeField] private GameObject mByBattlesUnselected;
	[SerializeField] private Button mByTimeButton;
	[SerializeField] private Text	mByTimeText;
	[SerializeField] private GameObject mByTimeSelected;
	[SerializeField] private GameObject mByTimeUnselected;
	[SerializeField] private AdmiralSceneLeaderboardList mList;

	//
	// MonoBehaviour.
	//

	private void	Start() {
		var languageManager = LanguageManager.Instance;
		// The localized text is uppercased before string.Format fills its {0} placeholder with 30.
		// Uppercasing leaves the braces alone, so a text such as "Top {0}" becomes "TOP 30".
		mByDamageText.text = string.Format(languageManager.GetTextValue("TopByDamage").ToUpper(), 30);
		mByKillsText.text = string.Format(languageManager.GetTextValue("TopByKills").ToUpper(), 30);
		mByRankText.text = string.Format(languageManager.GetTextValue("TopByRank").ToUpper(), 30);
		mByBattlesText.text = string.Format(languageManager.GetTextValue("TopByBattles").ToUpper(), 30);
		mByTimeText.text = string.Format(languageManager.GetTextValue("TopByTime").ToUpper(), 30);
		// Without this first refresh, every tab's visuals and the list would stay as they were
		// authored until the player clicks a tab.
		OnLeaderBoardChanged();
	}

	//
	// Protected.
	//

	public void	OnByDamageTriggered() {
		// Every handler sets mLeaderboard first, because OnLeaderBoardChanged reads it for both
		// the visuals and the list.
		mLeaderboard = LeaderboardType.ByDamage;
		OnLeaderBoardChanged();
	}

	public void	OnByKillsTriggered() {
		mLeaderboard = LeaderboardType.ByKills;
		OnLeaderBoardChanged();
	}

	public void	OnByRankTriggered() {
		mLeaderboard = LeaderboardType.ByRank;
		OnLeaderBoardChanged();
	}

	public void	OnByBattlesTriggered() {
		mLeaderboard = LeaderboardType.ByBattles;
		OnLeaderBoardChanged();
	}

	public void	OnByTimeTriggered() {
		mLeaderboard = LeaderboardType.ByTime;
		OnLeaderBoardChanged();
	}

	public void	OnShowAllTriggered() {
		// Uses the stored type, so it always opens the board for the tab that is currently
		// selected.
		SocialBridge.Instance.ShowLeaderboard(mLeaderboard);
	}

	//
	// Private.
	//

	private void	OnLeaderBoardChanged() {
		// For each tab, the active one has a non-interactable button, so it can't be re-triggered.
		// Exactly one of its Selected and Unselected objects is shown.
		mByDamageButton.interactable = mLeaderboard != LeaderboardType.ByDamage;
		mByDamageSelected.SetActive(mLeaderboard == LeaderboardType.ByDamage);
		mByDamageUnselected.SetActive(mLeaderboard != LeaderboardType.ByDamage);
		mByKillsButton.interactable = mLeaderboard != LeaderboardType.ByKills;
		mByKillsSelected.SetActive(mLeaderboard == LeaderboardType.ByKills);
		mByKillsUnselected.SetActive(mLeaderboard != LeaderboardType.ByKills);
		mByRankButton.interactable = mLeaderboard != LeaderboardType.ByRank;
		mByRankSelected.SetActive(mLeaderboard == LeaderboardType.ByRank);
		mByRankUnselected.SetActive(mLeaderboard != LeaderboardType.ByRank);
		mByBattlesButton.interactable = mLeaderboard != LeaderboardType.ByBattles;
		mByBattlesSelected.SetActive(mLeaderboard == LeaderboardType.ByBattles);
		mByBattlesUnselected.SetActive(mLeaderboard != LeaderboardType.ByBattles);
		mByTimeButton.interactable = mLeaderboard != LeaderboardType.ByTime;
		mByTimeSelected.SetActive(mLeaderboard == LeaderboardType.ByTime);
		mByTimeUnselected.SetActive(mLeaderboard != LeaderboardType.ByTime);

		// The list is refreshed after all the tab visuals, with the same type.
		mList.ShowLeaderboard(mLeaderboard);
	}
}
