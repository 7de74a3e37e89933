/// <summary>
/// Lists three item kinds: ShipRepair 0, SpeedIncrease 1 and Extinguisher 2.
/// </summary>
public enum ItemType
{
	ShipRepair,
	SpeedIncrease,
	Extinguisher
}
