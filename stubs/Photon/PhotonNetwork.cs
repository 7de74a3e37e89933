// Stands in for Photon PUN (Exit Games): PhotonNetwork and an in-process cloud in which no other player ever appears.
// The cloud's answers (OnConnectedToMaster, OnPhotonRandomJoinFailed, OnCreatedRoom/OnJoinedRoom, OnLeftRoom,
// OnDisconnectedFromPhoton) arrive one hop per frame, from a hidden behaviour's Update, while the message queue runs.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

public static class PhotonNetwork
{
    public const int MAX_VIEW_IDS = 1000;

    internal static NetworkingPeer networkingPeer = new NetworkingPeer();

    public static bool isMessageQueueRunning = true;
    /// <summary>
    /// These settings down to BackgroundTimeout are stored but never read by this stub; PUN acts on
    /// them.
    /// </summary>
    public static int sendRate = 20;
    public static int sendRateOnSerialize = 10;
    public static bool autoJoinLobby = true;
    public static bool automaticallySyncScene;
    public static bool autoCleanUpPlayerObjects = true;
    public static int MaxResendsBeforeDisconnect = 5;
    public static int QuickResends;
    public static float BackgroundTimeout = 60.0f;

    private static readonly PhotonPlayer sPlayer = new PhotonPlayer(true, -1, "");
    private static Room sRoom;
    private static ConnectionState sConnectionState;
    private static int sLastViewID;
    private static List<Action> sQueue = new List<Action>();
    private static PhotonHandler sHandler;

    public static PhotonPlayer player
    {
        get { return sPlayer; }
    }

    public static string playerName
    {
        get { return sPlayer.NickName; }
        set { sPlayer.NickName = value; }
    }

    public static Room room
    {
        get { return sRoom; }
    }

    public static bool inRoom
    {
        get { return sRoom != null; }
    }

    /// <summary>The local player creates every room it is in, so it is always the master there.</summary>
    public static bool isMasterClient
    {
        get { return inRoom; }
    }

    public static PhotonPlayer[] playerList
    {
        get { return inRoom ? new PhotonPlayer[] { sPlayer } : new PhotonPlayer[0]; }
    }

    public static ConnectionState connectionState
    {
        get { return sConnectionState; }
    }

    /// <summary>The engine's clock in ms, so waits measured with it follow the frames the host runs.</summary>
    public static int ServerTimestamp
    {
        get { return (int)(Time.realtimeSinceStartup * 1000.0); }
    }

    /// <summary>
    /// Always 0 here; PUN returns the measured round-trip time to the server.
    /// </summary>
    public static int GetPing()
    {
        return 0;
    }

    /// <summary>
    /// Does nothing here; PUN asks the server for a fresh timestamp.
    /// </summary>
    public static void FetchServerTimestamp()
    {
    }

    /// <summary>
    /// gameVersion is ignored; PUN connects with the project's server settings and keeps players of
    /// different versions apart.
    /// </summary>
    public static bool ConnectUsingSettings(string gameVersion)
    {
        if (sConnectionState != ConnectionState.Disconnected)
        {
            Debug.LogWarning("ConnectUsingSettings: already connected or connecting.");
            return false;
        }
        sConnectionState = ConnectionState.Connecting;
        Enqueue(() =>
        {
            if (sConnectionState == ConnectionState.Connecting)
            {
                sConnectionState = ConnectionState.Connected;
                // Sent whatever autoJoinLobby holds; PUN sends it only when autoJoinLobby is false
                // and otherwise joins the lobby and sends OnJoinedLobby.
                SendToAll("OnConnectedToMaster");
            }
        });
        return true;
    }

    /// <summary>The cloud holds no room of anyone else: the join always fails.</summary>
    public static bool JoinRandomRoom()
    {
        if (!IsReadyForRoom("JoinRandomRoom"))
        {
            return false;
        }
        Enqueue(() =>
        {
            if (sConnectionState == ConnectionState.Connected && sRoom == null)
            {
                SendToAll("OnPhotonRandomJoinFailed", (object)new object[] { (short)32760, "No match found" });
            }
        });
        return true;
    }

    public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        if (!IsReadyForRoom("CreateRoom"))
        {
            return false;
        }
        Enqueue(() =>
        {
            if (sConnectionState == ConnectionState.Connected && sRoom == null)
            {
                sRoom = new Room(roomOptions ?? new RoomOptions());
                sPlayer.ID = 1;
                SendToAll("OnCreatedRoom");
                SendToAll("OnJoinedRoom");
            }
        });
        return true;
    }

    /// <summary>The room is left at once; OnLeftRoom follows on the next dispatch.</summary>
    public static bool LeaveRoom()
    {
        if (!inRoom)
        {
            Debug.LogWarning("LeaveRoom: not in a room.");
            return false;
        }
        // The state stays Connected and nothing follows OnLeftRoom, while PUN goes back to the
        // master server and sends OnConnectedToMaster or OnJoinedLobby again.
        ExitRoom();
        return true;
    }

    public static void Disconnect()
    {
        if (sConnectionState == ConnectionState.Disconnected)
        {
            return;
        }
        if (inRoom)
        {
            ExitRoom();
        }
        sConnectionState = ConnectionState.Disconnected;
        Enqueue(() => SendToAll("OnDisconnectedFromPhoton"));
    }

    /// <summary>
    /// Unlike PUN, this skips no IDs already in use: with sLastViewID at 2 and ID 1 it gives 1 *
    /// 1000 + 3 = 1003.
    /// </summary>
    public static int AllocateViewID()
    {
        return sPlayer.ID * MAX_VIEW_IDS + (++sLastViewID % MAX_VIEW_IDS);
    }

    /// <summary>Runs the [PunRPC] method on this machine's view for every target but Others: nobody else is in the room.</summary>
    internal static void RPC(PhotonView view, string methodName, PhotonTargets target, object[] parameters)
    {
        if (!inRoom)
        {
            Debug.LogWarning("RPC " + methodName + " not sent: not in a room.");
            return;
        }
        // Every other target runs at once below, AllViaServer too, which PUN runs locally only
        // when the server sends it back.
        if (target == PhotonTargets.Others || target == PhotonTargets.OthersBuffered)
        {
            return;
        }
        parameters = parameters ?? new object[0];
        bool found = false;
        foreach (UnityEngine.MonoBehaviour behaviour in view.GetComponents<UnityEngine.MonoBehaviour>())
        {
            foreach (MethodInfo method in behaviour.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (method.Name != methodName || !method.IsDefined(typeof(PunRPC), true))
                {
                    continue;
                }
                object[] arguments = MatchArguments(method.GetParameters(), parameters, view);
                if (arguments != null)
                {
                    found = true;
                    Invoke(method, behaviour, arguments);
                }
            }
        }
        if (!found)
        {
            Debug.LogError("RPC " + methodName + ": no [PunRPC] method with matching parameters on " + view.name + ".");
        }
    }

    /// <summary>The call's arguments when they fit the parameters exactly, with a PhotonMessageInfo appended if declared last.</summary>
    private static object[] MatchArguments(ParameterInfo[] parameterInfos, object[] parameters, PhotonView view)
    {
        object[] arguments = parameters;
        if (parameterInfos.Length == parameters.Length + 1 && parameterInfos[parameters.Length].ParameterType == typeof(PhotonMessageInfo))
        {
            arguments = new object[parameterInfos.Length];
            parameters.CopyTo(arguments, 0);
            arguments[parameters.Length] = new PhotonMessageInfo(sPlayer, ServerTimestamp, view);
        }
        if (parameterInfos.Length != arguments.Length)
        {
            return null;
        }
        for (int i = 0; i < arguments.Length; i++)
        {
            Type type = parameterInfos[i].ParameterType;
            if (arguments[i] == null ? type.IsValueType : !type.IsInstanceOfType(arguments[i]))
            {
                return null;
            }
        }
        return arguments;
    }

    private static bool IsReadyForRoom(string operation)
    {
        if (sConnectionState != ConnectionState.Connected || inRoom)
        {
            Debug.LogWarning(operation + ": needs a connection and no room.");
            return false;
        }
        return true;
    }

    private static void ExitRoom()
    {
        sRoom = null;
        sPlayer.ID = -1;
        Enqueue(() => SendToAll("OnLeftRoom"));
    }

    private static void Enqueue(Action answer)
    {
        sQueue.Add(answer);
        if (sHandler == null)
        {
            GameObject handlerObject = new GameObject("PhotonMono");
            UnityEngine.Object.DontDestroyOnLoad(handlerObject);
            sHandler = handlerObject.AddComponent<PhotonHandler>();
        }
    }

    /// <summary>Delivers the answers queued before this frame's dispatch began.</summary>
    internal static void Dispatch()
    {
        if (!isMessageQueueRunning || sQueue.Count == 0)
        {
            return;
        }
        List<Action> answers = sQueue;
        sQueue = new List<Action>();
        foreach (Action answer in answers)
        {
            answer();
        }
    }

    /// <summary>As PUN does: calls the method on every behaviour of the active objects that has it.</summary>
    private static void SendToAll(string methodName, params object[] arguments)
    {
        Type[] types = Array.ConvertAll(arguments, argument => argument.GetType());
        foreach (UnityEngine.MonoBehaviour behaviour in UnityEngine.Object.FindObjectsOfType<UnityEngine.MonoBehaviour>())
        {
            MethodInfo method = behaviour.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, types, null);
            if (method != null && behaviour != null)
            {
                Invoke(method, behaviour, arguments);
            }
        }
    }

    private static void Invoke(MethodInfo method, object target, object[] arguments)
    {
        try
        {
            method.Invoke(target, arguments);
        }
        catch (TargetInvocationException e)
        {
            ExceptionDispatchInfo.Capture(e.InnerException).Throw();
        }
    }
}

/// <summary>The connection's peer; src reads only the region.</summary>
internal class NetworkingPeer
{
    public CloudRegionCode CloudRegion = CloudRegionCode.none;
}

/// <summary>Hidden, kept across scenes: delivers the cloud's answers each frame.</summary>
internal class PhotonHandler : UnityEngine.MonoBehaviour
{
    private void Update()
    {
        PhotonNetwork.Dispatch();
    }
}
