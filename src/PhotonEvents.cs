/// <summary>
/// Lists two event kinds: ItemShipRepair 0 and ItemSpeedIncrease 1.
/// </summary>
public enum PhotonEvents
{
	ItemShipRepair,
	ItemSpeedIncrease
}
