/*
 * Carries one leaderboard entry: a player name, an icon texture, a numeric score and a time score.
 */
using System;
using UnityEngine;

public struct LeaderboardData
{
	public string playerName;
	public Texture2D icon;
	public long score;
	public TimeSpan timeScore;
}
