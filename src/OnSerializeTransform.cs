/// <summary>
/// Selects which transform parts are serialized, from a single part up to All.
/// </summary>
public enum OnSerializeTransform
{
	OnlyPosition,
	OnlyRotation,
	OnlyScale,
	PositionAndRotation,
	All
}
