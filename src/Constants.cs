/// <summary>
/// Compile-time constants shared across the game: currency conversion rates, radar and per-team
/// visibility distances for aircraft and torpedoes, a torpedo warning distance, counts of shells,
/// turrets, torpedoes and warplanes, the main gun range, repair, speed-boost and extinguisher
/// percentages and times, and the leaderboard list size.
/// </summary>
public class Constants
{
    public const string sGameName = "Battle of Warships";
    public const string sDefault = "Default";
    public const float sGoldToDollarConversionRate = 2000f;
    /// <summary>
    /// The reciprocal of the rate above: 1 / 2000 = 0.0005.
    /// </summary>
    public const float sDolarsToGoldConversionRate = 0.0005f;
    public const float sRublesToDollarsConversionRate = 9000f;
    public const float sAirRadarTorpedoBomberVisibility = 800f;
    public const float sAirRadarDiveBomberVisibility = 500f;
    public const float sAirRadarInterceptorVisibility = 900f;
    public const int sPlayerTeamTorpedoBomberVisibility = 0x546;
    public const int sPlayerTeamDiveBomberVisibility = 900;
    public const int sPlayerTeamInterceptorVisibility = 0x5dc;
    public const int sEnemyTeamTorpedoBomberVisibility = 900;
    public const int sEnemyTeamDiveBomberVisibility = 600;
    public const int sEnemyTeamInterceptorVisibility = 1000;
    public const int sPlayerTeamTorpedoVisibility = 0x514;
    public const int sEnemyTeamTorpedoVisibility = 800;
    public const int sTorpedoWarningDistance = 700;
    public const int sMaxShellsCount = 0x3a98;
    public const int sTurretsCount = 0x83;
    public const int sTorpedoessCount = 9;
    public const int sWarplanesCount = 14;
    public const int sOneGameDurability = 0x19;
    public const int sMainGunsShotRange = 0x1388;
    public const int sShipRepairPercents = 15;
    public const int sShipRepairTime = 30;
    public const int sSpeedIncreasePercents = 0x19;
    public const int sSpeedIncreaseTime = 120;
    public const int sShipExtinguisherTime = 30;
    public const int sLeaderboardsListSize = 30;
}
