using ExitGames.Client.Photon;


/// <summary>
/// Used to define the receivers of an event sent by PUN.
/// </summary>
public enum ReceiverGroup : byte
{
    Others = 0,
    All = 1,
    MasterClient = 2,
}

/// <summary>
/// Flags: GameAndActor is 3, the bitwise OR of Game 1 and Actor 2.
/// </summary>
[System.Flags()]
public enum PropertyTypeFlag : byte
{
    None = 0,
    Game = 1 << 0,
    Actor = 1 << 1,
    GameAndActor = Game | Actor,
}
