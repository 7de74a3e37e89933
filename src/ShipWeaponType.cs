/// <summary>
/// Lists five weapon kinds, from MainGun at 0 through Interceptor at 4.
/// </summary>
public enum ShipWeaponType
{
	MainGun,
	SecondGun,
	Torpedo,
	CarrierWarplane,
	Interceptor
}
