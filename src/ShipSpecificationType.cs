/// <summary>
/// Lists six specification kinds in the same order as the first six of ShipBuffType.
/// </summary>
public enum ShipSpecificationType
{
	HP,
	Speed,
	Turn,
	Radar,
	CarrierWarplanesCount,
	InterceptorsCount
}
