/// <summary>
/// Lists four ship classes, from Destroyer at 0 through AircraftCarrier at 3.
/// </summary>
public enum ShipType
{
	Destroyer,
	Cruiser,
	Battleship,
	AircraftCarrier
}
