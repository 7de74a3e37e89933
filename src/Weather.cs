/// <summary>
/// Lists six weather kinds, from Sunny at 0 through Snow at 5.
/// </summary>
public enum Weather
{
	Sunny,
	Cloudy,
	Evening,
	Night,
	Rain,
	Snow
}
