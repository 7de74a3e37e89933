/// <summary>
/// Holds leaderboard and achievement identifier strings, one per constant; because they are const,
/// their values are copied into each caller at compile time, so changing one means rebuilding the
/// code that uses it.
/// </summary>
public static class GPGSIds
{
    public const string leaderboard_by_damage = "YOUR_LEADERBOARD_BY_DAMAGE_ID";
    public const string achievement_a1 = "YOUR_ACHIEVEMENT_A1_ID";
    public const string achievement_a2 = "YOUR_ACHIEVEMENT_A2_ID";
    public const string achievement_a3 = "YOUR_ACHIEVEMENT_A3_ID";
    public const string achievement_a4 = "YOUR_ACHIEVEMENT_A4_ID";
    public const string achievement_a5 = "YOUR_ACHIEVEMENT_A5_ID";
    public const string leaderboard_by_rank = "YOUR_LEADERBOARD_BY_RANK_ID";
    public const string leaderboard_by_time = "YOUR_LEADERBOARD_BY_TIME_ID";
    public const string leaderboard_by_kills = "YOUR_LEADERBOARD_BY_KILLS_ID";
    public const string leaderboard_by_battles = "YOUR_LEADERBOARD_BY_BATTLES_ID";
}
