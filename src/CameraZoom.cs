/// <summary>
/// Lists seven zoom modes with explicit values 0 to 6.
/// </summary>
public enum CameraZoom
{
    START = 0,
    NEAR = 1,
    FAR = 2,
    BINOCULUS = 3,
    CARRIER_ROUTE_PLACING = 4,
    SPECTATING = 5,
    BATTLE_END = 6
}
