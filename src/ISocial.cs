/*
 * Declares a social backend's connect and disconnect calls and its player name, plus leaderboard
 * operations keyed by LeaderboardType: submitting a score, loading, checking for and reading data,
 * invalidating all data, and showing.
 */
using UnityEngine;
using System.Collections.Generic;

public interface ISocial
{
	void FirstConnect();
	void Connect();
	void Disconnect();
    bool IsConnected();

	string GetPlayerName();

	void SubmitLeaderboardScore(LeaderboardType leaderboard, long score);
	void LoadLeaderboard(LeaderboardType leaderboard);
	bool HasLeaderboardData(LeaderboardType leaderboard);
	List<LeaderboardData> GetLeaderboardData(LeaderboardType leaderboard);
	void InvalidateLeaderboardsData();
	void ShowLeaderboard(LeaderboardType leaderboard);
}
