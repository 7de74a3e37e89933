/// <summary>
/// Lists influences with explicit values: Nothing is -1, Fire 1 and Flooding 2.
/// </summary>
public enum ShipInfluenceType
{
	Nothing = -1,
	Fire = 1,
	Flooding = 2
}
