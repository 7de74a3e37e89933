/*
 * Keeps one info indicator, as a child object, for each ship that is not the local player, and
 * exposes the last awakened instance through a static accessor. OnShipSpawned clones the
 * serialized prototype and binds it to the ship. OnShipDie finds the child bound to the dying ship
 * and notifies it. ManualUpdate passes the per-frame update on to every child, so the owner has to
 * call it. The CanvasGroup alpha starts at zero, so nothing is visible until Show is called.
 */
using UnityEngine;
///////////////////////////////////////////////////////////////////////////////

public class GamePlayShipInfoIndicators : MonoBehaviour
{
    private static GamePlayShipInfoIndicators sInstance;

    [SerializeField]
    private GamePlayShipInfoIndicator mShipInfoIndicator;

    private CanvasGroup mCanvasGroup;

    //==========================================================================
    public static GamePlayShipInfoIndicators Instance
    {
        get
        {
            return GamePlayShipInfoIndicators.sInstance;
        }
    }

    //==========================================================================
	void Awake()
	{
        // A later Awake overwrites this, so Instance returns whichever instance awoke last.
        GamePlayShipInfoIndicators.sInstance = this;

        // Requires a CanvasGroup on the same object; the alpha assignment below dereferences it
        // immediately.
        this.mCanvasGroup = base.GetComponent<CanvasGroup>();

        this.mCanvasGroup.alpha = 0.0f;
	}

    //==========================================================================
    public void ManualUpdate()
    {
        // Assumes every child carries a GamePlayShipInfoIndicator, which holds as long as only
        // OnShipSpawned adds children.
        foreach( Transform child in transform )
        {
            child.GetComponent<GamePlayShipInfoIndicator>().ManualUpdate();
        }
    }

    //==========================================================================
    public void OnShipSpawned( Ship ship )
    {
        if( ship.GetShipGamePlayData().IsLocalPlayer() == false )
        {
            GamePlayShipInfoIndicator shipInfoIndicator = Instantiate<GamePlayShipInfoIndicator>( this.mShipInfoIndicator );
            // Passing false keeps the prototype's local position, rotation and scale relative to
            // this parent instead of its world placement.
            shipInfoIndicator.transform.SetParent( this.transform, false );
            shipInfoIndicator.SetShip( ship );
        }
    }

    //==========================================================================
    public void OnShipDie( Ship ship )
    {
        foreach( Transform child in transform )
        {
            GamePlayShipInfoIndicator shipInfoIndicator = child.GetComponent<GamePlayShipInfoIndicator>();
            // Stops at the first match; if no child is bound to the ship, nothing happens.
            if( shipInfoIndicator.GetShip() == ship )
            {
                shipInfoIndicator.OnShipDie();
                return;
            }
        }
    }

    //==========================================================================
    public void Show()
    {
        // Only alpha changes, so raycast blocking and interactivity stay as they are.
        this.mCanvasGroup.alpha = 1.0f;
    }

    //==========================================================================
    public void Hide()
    {
        this.mCanvasGroup.alpha = 0.0f;
    }
}
