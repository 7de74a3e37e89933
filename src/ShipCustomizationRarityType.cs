/// <summary>
/// Lists three rarities: Standart 0, Premium 1 and Unique 2.
/// </summary>
public enum ShipCustomizationRarityType
{
	Standart,
	Premium,
	Unique
}
