/// <summary>
/// Chooses a side: PlayerTeam 0 or EnemyTeam 1.
/// </summary>
public enum ShipTeam
{
	PlayerTeam,
	EnemyTeam
}
