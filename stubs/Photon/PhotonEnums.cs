// Stands in for Photon PUN (Exit Games): the enums and the attribute of its API that src uses but does not declare.
using System;

/// <summary>Who runs an RPC. With no other player ever in the room, Others reach nobody.</summary>
public enum PhotonTargets
{
    All,
    Others,
    MasterClient,
    AllBuffered,
    OthersBuffered,
    AllViaServer
}

/// <summary>Only passed to the failure callbacks, which this stand-in never raises.</summary>
public enum DisconnectCause
{
    ExceptionOnConnect,
    DisconnectByServerTimeout
}

public enum CloudRegionCode
{
    eu,
    us,
    asia,
    jp,
    au,
    usw,
    sa,
    cae,
    kr,
    @in,
    none
}

/// <summary>Marks the methods PhotonView.RPC may run by name.</summary>
[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute
{
}
