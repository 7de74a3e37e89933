/// <summary>
/// Lists eight camera states whose explicit values 0 to 7 fix each number regardless of declaration
/// order.
/// </summary>
public enum CameraState
{
    IN_START_POSITION = 0,
    MOVING_TO_START_POSITION = 1,
    ORBITING = 2,
    CARRIER_ROUTE_PLACING = 3,
    SPECTATING_ENTER = 4,
    SPECTATING_ACTIVE = 5,
    BATTLE_END_ENTER = 6,
    BATTLE_END_ACTIVE = 7
}
