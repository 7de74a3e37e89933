/// <summary>
/// Chooses how the daily sale is set: ByDate 0 or Manual 1.
/// </summary>
public enum PremiumShopDailySaleType
{
	ByDate,
	Manual
}
