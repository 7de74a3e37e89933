/// <summary>
/// Lists three chest sale kinds: Currency 0, Dialy 1 and Bonus 2.
/// </summary>
public enum ChestSellType
{
	Currency,
	Dialy,
	Bonus
}
