/// <summary>
/// Lists three server kinds: MasterServer 0, GameServer 1 and NameServer 2.
/// </summary>
public enum ServerConnection
{
    MasterServer,
    GameServer,
    NameServer
}
