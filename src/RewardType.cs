/// <summary>
/// Lists six reward kinds, from Dollars at 0 through Extinguisher at 5.
/// </summary>
public enum RewardType
{
	Dollars,
	Gold,
	Ship,
	ShipRepair,
	SpeedIncrease,
	Extinguisher
}
