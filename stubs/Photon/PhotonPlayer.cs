// Stands in for Photon PUN (Exit Games): players, rooms and teams of the in-process cloud.
using System;
using ExitGames.Client.Photon;

public class PhotonPlayer
{
    private readonly Hashtable mCustomProperties = new Hashtable();

    internal PhotonPlayer(bool isLocal, int id, string nickName)
    {
        IsLocal = isLocal;
        ID = id;
        NickName = nickName;
    }

    /// <summary>The actor number in the room; -1 outside a room.</summary>
    public int ID { get; internal set; }

    public string NickName { get; set; }

    public bool IsLocal { get; private set; }

    public Hashtable CustomProperties
    {
        get { return mCustomProperties; }
    }

    /// <summary>Kept at once (in or out of a room); a null value removes its key.</summary>
    public void SetCustomProperties(Hashtable propertiesToSet, Hashtable expectedValues = null, bool webForward = false)
    {
        mCustomProperties.Merge(propertiesToSet);
    }
}

/// <summary>The room created by PhotonNetwork.CreateRoom; the local player is its only player and master.</summary>
public class Room
{
    private readonly Hashtable mCustomProperties = new Hashtable();

    internal Room(RoomOptions options)
    {
        MaxPlayers = options.MaxPlayers;
        IsOpen = true;
        mCustomProperties.Merge(options.CustomRoomProperties);
    }

    public bool IsOpen { get; set; }

    public int MaxPlayers { get; private set; }

    public int PlayerCount
    {
        get { return PhotonNetwork.playerList.Length; }
    }

    public Hashtable CustomProperties
    {
        get { return mCustomProperties; }
    }

    public void SetCustomProperties(Hashtable propertiesToSet, Hashtable expectedValues = null, bool webForward = false)
    {
        mCustomProperties.Merge(propertiesToSet);
    }
}

public class RoomOptions
{
    public byte MaxPlayers;
    public Hashtable CustomRoomProperties;
    public int EmptyRoomTtl;
    public int PlayerTtl;
}

public class TypedLobby
{
}

public static class PunTeams
{
    public enum Team : byte
    {
        none,
        red,
        blue
    }

    /// <summary>The player property that holds the team.</summary>
    public const string PlayerPropKey = "team";
}

public static class TeamExtensions
{
    public static PunTeams.Team GetTeam(this PhotonPlayer player)
    {
        object team = player.CustomProperties[PunTeams.PlayerPropKey];
        return team == null ? PunTeams.Team.none : (PunTeams.Team)Convert.ToByte(team);
    }

    public static void SetTeam(this PhotonPlayer player, PunTeams.Team team)
    {
        Hashtable properties = new Hashtable();
        properties[PunTeams.PlayerPropKey] = (byte)team;
        player.SetCustomProperties(properties);
    }
}
