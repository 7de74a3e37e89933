/// <summary>
/// Lists four chest product rarities, from Standart at 0 to Exclusive at 3.
/// </summary>
public enum ChestProductRarity
{
	Standart,
	Premium,
	Unique,
	Exclusive
}
