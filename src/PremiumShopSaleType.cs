/// <summary>
/// Filters sales by kind: All is -1, Ships 0, Currency 1 and Items 2.
/// </summary>
public enum PremiumShopSaleType
{
	All = -1, Ships = 0, Currency = 1, Items = 2
}
