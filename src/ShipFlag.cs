/// <summary>
/// Lists six flags, from ImperialJapaneseNavy at 0 through Russia at 5.
/// </summary>
public enum ShipFlag
{
	ImperialJapaneseNavy,
	USA,
	Nazi,
	RoyalNavyEnsign,
	France,
	Russia
}
