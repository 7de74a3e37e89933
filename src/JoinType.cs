/*
 * Lists four internal join kinds with explicit values 0 to 3.
 */
using ExitGames.Client.Photon;


internal enum JoinType
{
    CreateRoom = 0,
    JoinRoom = 1,
    JoinRandomRoom = 2,
    JoinOrCreateRoom = 3
}
