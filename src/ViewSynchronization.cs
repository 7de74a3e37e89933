/// <summary>
/// Values are not in member order: UnreliableOnChange is 3 and Unreliable is 2, so cast by value,
/// not position.
/// </summary>
public enum ViewSynchronization
{
    /// <summary>
    /// Turns synchronization off. Note that you can still do Instantiate and RPCs.
    /// </summary>
    Off = 0,

    /// <summary>
    /// Most network efficient variant of synchronization.
    /// </summary>
    ReliableDeltaCompressed = 1,

    /// <summary>
    /// A variant of ReliableDeltaCompressed, this version actively refreshes the full state of a PhotonView in a configurable interval.
    /// </summary>
    UnreliableOnChange = 3,

    /// <summary>
    /// Sends the data stream unreliably.
    /// </summary>
    Unreliable = 2,
}
