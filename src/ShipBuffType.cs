/// <summary>
/// Lists ten buff kinds; the first six, valued 0 to 5, match ShipSpecificationType in the same
/// order.
/// </summary>
public enum ShipBuffType
{
	HP,
	Speed,
	Turn,
	Radar,
	CarrierWarplanesCount,
	InterceptorsCount,
	Damage,
	ReloadTime,
    EXPIncome,
    MoneyIncome
}
