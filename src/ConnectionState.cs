/*
 * Lists five connection states, from Disconnected at 0 through InitializingApplication at 4.
 */
using System.Diagnostics.CodeAnalysis;
using ExitGames.Client.Photon;


public enum ConnectionState
{
    Disconnected,
    Connecting,
    Connected,
    Disconnecting,
    InitializingApplication
}
