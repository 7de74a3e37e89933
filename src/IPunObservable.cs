/// <summary>
/// Declares a single serialization callback that receives a PhotonStream and its message info.
/// </summary>
public interface IPunObservable
{
    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info);
}
