/*
 * Routes carrier warplane events to one of two indicator sets, one for torpedo bombers and one for
 * dive bombers. Only planes owned by the local player are routed. Awake publishes the instance,
 * and Start destroys the whole object when the ship in use is not an aircraft carrier.
 */
using UnityEngine;

public class GamePlayCarrierWarplaneTargetIndicatorsBridge : MonoBehaviour
{
    public static GamePlayCarrierWarplaneTargetIndicatorsBridge Instance
    {
        get { return sInstance; }
    }
    private static GamePlayCarrierWarplaneTargetIndicatorsBridge sInstance;
    [SerializeField] private GamePlayCarrierWarplaneTargetIndicators mTorpedoTargets;
    [SerializeField] private GamePlayCarrierWarplaneTargetIndicators mBombTargets;

    private void Awake()
    {
        sInstance = this;
    }

    private void Start()
    {
        string shipName = PlayerShipsState.Instance.GetCurrentInUseShip();
        ShipData shipData = ShipsData.Instance.GetShipData(shipName);
        if(shipData.GetShipType() != ShipType.AircraftCarrier)
        {
            Destroy(gameObject);
            return;
        }
    }

    /// <summary>
    /// Events for planes owned by other players are dropped, so the indicators only show the local
    /// player's flights.
    /// </summary>
    public void OnCarrierWarplaneSpawned(InAirCarrierWarplaneInstance instance)
    {
        if(instance.GetOwner().GetShipGamePlayData().IsLocalPlayer())
        {
            GetTarget(instance).OnCarrierWarplaneSpawned(instance);
        }
    }

    public void OnCarrierWarplaneMissionComplete(InAirCarrierWarplaneInstance instance)
    {
        if(instance.GetOwner().GetShipGamePlayData().IsLocalPlayer())
        {
            GetTarget(instance).OnCarrierWarplaneMissionComplete(instance);
        }
    }

    public void OnCarrierWarplaneDie(InAirCarrierWarplaneInstance instance)
    {
        if(instance.GetOwner().GetShipGamePlayData().IsLocalPlayer())
        {
            GetTarget(instance).OnCarrierWarplaneDie(instance);
        }
    }

    /// <summary>
    /// Picks the indicator set by warplane type; any other type goes to CSLog.ThrowException and
    /// then returns null.
    /// </summary>
    private GamePlayCarrierWarplaneTargetIndicators GetTarget(InAirCarrierWarplaneInstance instance)
    {
        if(instance.GetWarplaneType() == InAirWarplaneType.TorpedoBomber)
        {
            return mTorpedoTargets;
        }
        else if(instance.GetWarplaneType() == InAirWarplaneType.DiveBomber)
        {
            return mBombTargets;
        }
        else
        {
            CSLog.ThrowException("Unknown weapon type:" + instance.GetWarplaneType());
            return null;
        }
    }
}
