/// <summary>
/// Chooses the active torpedo side: Left 0, Right 1 or All 2.
/// </summary>
public enum TorpedoSpotActiveSide
{
	Left,
	Right,
	All
}
