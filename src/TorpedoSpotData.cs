/*
 * Exposes the serialized active side of a torpedo spot through GetActiveSide.
 */
using UnityEngine;

public class TorpedoSpotData : MonoBehaviour
{
    [SerializeField]
    private TorpedoSpotActiveSide mActiveSide;

    public TorpedoSpotActiveSide GetActiveSide()
    {
        return this.mActiveSide;
    }
}
