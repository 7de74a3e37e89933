using ExitGames.Client.Photon;

/// <summary>
/// Backed by byte with explicit values 0 to 3, so reordering members keeps each numeric code
/// unchanged; new modes need an unused value.
/// </summary>
public enum JoinMode : byte
{
    /// <summary>
    /// Regular join or create to join a room from lobby. If another player joins using matchmaking, he/she will find this room and both will get into it.
    /// </summary>
    Default = 0,

    /// <summary>
    /// Create a room with given name or join it. Both players can call this. Whoever is first, creates the room. The other joins.
    /// </summary>
    /// <remarks>
    /// If the room is created, this player only gets a success callback.
    /// If the room is joined, this player gets a join callback and a remote users also gets an event that someone joined the room.
    /// </remarks>
    CreateIfNotExists = 1,

    /// <summary>
    /// Join this room or rejoin it.
    /// </summary>
    JoinOrRejoin = 2,

    /// <summary>
    /// Only rejoin this room.
    /// </summary>
    RejoinOnly = 3
}
