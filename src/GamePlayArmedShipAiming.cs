/*
 * Controls the armed-ship aiming panel. It exposes a static instance and hides the panel at Awake
 * by setting its CanvasGroup alpha to zero. In Start it destroys itself when the current ship is
 * an aircraft carrier. An outside caller drives ManualUpdate, which forwards to the main guns,
 * torpedoes and interceptors aiming parts in that order.
 */
using UnityEngine;

public class GamePlayArmedShipAiming : MonoBehaviour
{
    private static GamePlayArmedShipAiming sInstance;

    [SerializeField] private GamePlayArmedShipMainGunsAiming mGamePlayMainGunsAiming;
    [SerializeField] private GamePlayArmedShipTorpedoesAiming mGamePlayTorpedoesAiming;
    [SerializeField] private GamePlayArmedShipInterceptorsAiming mGamePlayInterceptorsAiming;

    private CanvasGroup mCanvasGroup;

    public static GamePlayArmedShipAiming Instance
    {
        get
        {
            return sInstance;
        }
    }

    void Awake()
    {
        sInstance = this;
        mCanvasGroup = GetComponent<CanvasGroup>();
        mCanvasGroup.alpha = 0.0f;
    }

    void Start()
    {
        string shipName = PlayerShipsState.Instance.GetCurrentInUseShip();
        ShipData currShipData = ShipsData.Instance.GetShipData(shipName);
        ShipType currShipType = currShipData.GetShipType();

        if (currShipType == ShipType.AircraftCarrier)
        {
            // After this, Instance returns null, so callers need a null check in carrier battles.
            Destroy(gameObject);
            sInstance = null;
        }
    }

    public void ManualUpdate()
    {
        mGamePlayMainGunsAiming.ManualUpdate();
        mGamePlayTorpedoesAiming.ManualUpdate();
        mGamePlayInterceptorsAiming.ManualUpdate();
    }

    public void Show()
    {
        mCanvasGroup.alpha = 1.0f;
    }

    public void Hide()
    {
        mCanvasGroup.alpha = 0.0f;
    }

    public Vector3 GetLastMainGunsAimingPoint()
    {
        return mGamePlayMainGunsAiming.GetLastAimingPoint();
    }
}
