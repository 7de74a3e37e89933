/// <summary>
/// Groups game states by phase. IsNotEnded and WasStarted compare against enum declaration order,
/// so reordering GamePlayState changes their results.
/// </summary>
public static class GamePlayStateMethods
{
    public static bool BattleGoesOn(this GamePlayState state)
    {
        return state == GamePlayState.Fighting || state == GamePlayState.Spectating;
    }

    public static bool IsNotEnded(this GamePlayState state)
    {
        return state <= GamePlayState.Fighting;
    }

    public static bool WasStarted(this GamePlayState state)
    {
        return state >= GamePlayState.Calibrating;
    }
}
