/// <summary>
/// Lists nine gameplay states, from WaitingForUsers at 0 through ForcedLeave at 8.
/// </summary>
public enum GamePlayState
{
    WaitingForUsers,
    Calibrating,
    Fighting,
    Spectating,
    Victory,
    Defeat,
    LeaveBattle,
    LeaveSpectate,
    ForcedLeave
}
