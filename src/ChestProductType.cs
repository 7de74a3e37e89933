/// <summary>
/// Lists six chest product kinds, from Ship at 0 through Platinum at 5.
/// </summary>
public enum ChestProductType
{
	Ship,
	Money,
	Gold,
	PremiumAccount,
	Items,
	Platinum
}
