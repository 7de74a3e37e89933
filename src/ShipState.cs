/// <summary>
/// Lists four ship states: Prefab 0, InPort 1, Fighting 2 and Dead 3.
/// </summary>
public enum ShipState
{
	Prefab,
	InPort,
	Fighting,
	Dead
}
