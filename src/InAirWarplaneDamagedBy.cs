/// <summary>
/// Lists two damage sources: ByAntiAircraftGun 0 and ByInterceptors 1.
/// </summary>
public enum InAirWarplaneDamagedBy
{
	ByAntiAircraftGun,
	ByInterceptors
}
