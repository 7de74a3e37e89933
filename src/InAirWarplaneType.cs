/// <summary>
/// Lists three warplane kinds: TorpedoBomber 0, DiveBomber 1 and Interceptor 2.
/// </summary>
public enum InAirWarplaneType
{
	TorpedoBomber,
	DiveBomber,
	Interceptor
}
