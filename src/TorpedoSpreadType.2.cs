/// <summary>
/// Chooses a torpedo spread: Wide 0 or Narrow 1.
/// </summary>
public enum TorpedoSpreadType
{
	Wide,
	Narrow
}
