// Stands in for Photon PUN (Exit Games): PhotonView, the Photon behaviour base classes, PhotonStream, PhotonMessageInfo.
using System.Collections.Generic;

/// <summary>A networked object's view. The owner is the player whose allocation made the view ID.</summary>
public class PhotonView : UnityEngine.MonoBehaviour
{
    [UnityEngine.SerializeField] private int mViewID;

    public int viewID
    {
        get { return mViewID; }
        set { mViewID = value; }
    }

    public int ownerId
    {
        get { return mViewID / PhotonNetwork.MAX_VIEW_IDS; }
    }

    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        PhotonNetwork.RPC(this, methodName, target, parameters);
    }
}

/// <summary>Passed to OnPhotonSerializeView; this stand-in never runs serialization.</summary>
public class PhotonStream
{
    private readonly List<object> mData = new List<object>();
    private int mReadIndex;

    public PhotonStream(bool write, object[] incomingData)
    {
        isWriting = write;
        if (incomingData != null)
        {
            mData.AddRange(incomingData);
        }
    }

    public bool isWriting { get; private set; }

    public void SendNext(object obj)
    {
        mData.Add(obj);
    }

    public object ReceiveNext()
    {
        return mData[mReadIndex++];
    }
}

/// <summary>Appended to an RPC call when the [PunRPC] method declares it last.</summary>
public struct PhotonMessageInfo
{
    public readonly PhotonPlayer sender;
    public readonly int timestamp;
    public readonly PhotonView photonView;

    public PhotonMessageInfo(PhotonPlayer sender, int timestamp, PhotonView photonView)
    {
        this.sender = sender;
        this.timestamp = timestamp;
        this.photonView = photonView;
    }
}

namespace Photon
{
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
        public PhotonView photonView
        {
            get { return GetComponent<PhotonView>(); }
        }
    }

    /// <summary>The callbacks src overrides. PhotonNetwork calls them, and any other method of these names, by reflection.</summary>
    public class PunBehaviour : MonoBehaviour
    {
        public virtual void OnConnectedToMaster() { }
        public virtual void OnFailedToConnectToPhoton(DisconnectCause cause) { }
        public virtual void OnConnectionFail(DisconnectCause cause) { }
        public virtual void OnPhotonRandomJoinFailed(object[] codeAndMsg) { }
        public virtual void OnPhotonCreateRoomFailed(object[] codeAndMsg) { }
        public virtual void OnJoinedRoom() { }
        public virtual void OnLeftRoom() { }
        public virtual void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer) { }
    }
}
