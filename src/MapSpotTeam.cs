/// <summary>
/// Names two map spots: SpotA at 0 and SpotB at 1.
/// </summary>
public enum MapSpotTeam
{
	SpotA,
	SpotB
}
