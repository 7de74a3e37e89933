/// <summary>
/// Chooses a secondary gun role: AntiAircraft 0 or AntiShip 1.
/// </summary>
public enum ShipSecondGunType
{
	AntiAircraft,
	AntiShip
}
