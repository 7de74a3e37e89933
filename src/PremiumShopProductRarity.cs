/// <summary>
/// Lists four product rarities, from Standart at 0 through Special at 3.
/// </summary>
public enum PremiumShopProductRarity
{
	Standart,
	Premium,
	Unique,
	Special
}
