using ExitGames.Client.Photon;


/// <summary>
/// Byte values skip 1: Default 0, SqlLobby 2, AsyncRandomLobby 3.
/// </summary>
public enum LobbyType : byte
{
    /// <summary>Default lobby type.</summary>
    Default = 0,
    /// <summary>Lobby with SQL-like filtering of rooms.</summary>
    SqlLobby = 2,
    /// <summary>Lobby optimized for random joins.</summary>
    AsyncRandomLobby = 3
}
