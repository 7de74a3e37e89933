/// <summary>
/// Lists six product kinds, from Ship at 0 through Platinum at 5.
/// </summary>
public enum PremiumShopProductType
{
	Ship,
	Money,
	Gold,
	PremiumAccount,
	Items,
	Platinum
}
