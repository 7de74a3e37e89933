/// <summary>
/// Lists three customization kinds: Flags 0, Signals 1 and Camouflage 2.
/// </summary>
public enum ShipCustomizationType
{
	Flags,
	Signals,
	Camouflage
}
