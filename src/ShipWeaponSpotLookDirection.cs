/// <summary>
/// Lists nine look directions; the four diagonal ones come after FromParent and start at 5.
/// </summary>
public enum ShipWeaponSpotLookDirection
{
	Forward,
	Backward,
	Left,
	Right,
	FromParent,
	ForwardLeft,
	ForwardRight,
	BackwardLeft,
	BackwardRight
}
