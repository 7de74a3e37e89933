using ExitGames.Client.Photon;

/// <summary>
/// Byte-backed with explicit values 0 to 2; FillRoom is 0, so an unset mode means FillRoom.
/// </summary>
public enum MatchmakingMode : byte
{
    /// <summary>
    /// Fills up rooms (oldest first) to get players together as fast as possible. Default.
    /// </summary>
    /// <remarks>
    /// Makes most sense with MaxPlayers > 0 and games that can only start with more players.
    /// </remarks>
    FillRoom = 0,

    /// <summary>
    /// Distributes players across available rooms sequentially but takes filter into account. Without filter, rooms get players evenly distributed.
    /// </summary>
    SerialMatching = 1,

    /// <summary>
    /// Joins a (fully) random room.
    /// </summary>
    RandomMatching = 2
}
