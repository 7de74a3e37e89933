/// <summary>
/// Lists the maps with InvalidMap at -1, so GreenHills is 0 and DangerousCliffs is 6.
/// </summary>
public enum Map
{
    InvalidMap = -1,
    GreenHills,
    Islands,
    ForgottenIslands,
    Icebergs,
    NorthMountains,
    Canals,
    DangerousCliffs
}
