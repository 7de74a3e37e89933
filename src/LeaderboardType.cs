/// <summary>
/// Lists five leaderboards, from ByDamage at 0 through ByTime at 4.
/// </summary>
public enum LeaderboardType
{
	ByDamage,
	ByKills,
	ByRank,
	ByBattles,
	ByTime
}
