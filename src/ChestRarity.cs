/// <summary>
/// Lists five chest rarities; declared order makes Legendary 2 and Epic 3.
/// </summary>
public enum ChestRarity
{
	Standart,
	Premium,
	Legendary,
	Epic,
	Exclusive,
}
