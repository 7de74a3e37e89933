using UnityEngine;

/// <summary>
/// Hands every ship not steered by the local player to a bot.
/// </summary>
public class GamePlayBotsController : MonoBehaviour
{
    private static GamePlayBotsController sInstance;

    public static GamePlayBotsController Instance
    {
        get { return sInstance; }
    }

    void Awake()
    {
        sInstance = this;
    }

    /// <summary>
    /// Offline battles call this when the fight begins. After a lost connection the other players'
    /// ships become bots too; they came with their owners' shell stocks, so they get the bots'
    /// unlimited stock.
    /// </summary>
    public void Go(bool afterDisconnect)
    {
        GamePlayShipsManager shipsManager = GamePlayShipsManager.Instance;
        for (int i = 0; i < shipsManager.ShipsCount(); i++)
        {
            Ship ship = shipsManager.GetShip(i);
            if (ship.GetShipGamePlayData().IsLocalPlayer() ||
                ship.GetState() == ShipState.Dead ||
                ship.GetComponent<GamePlayBot>())
            {
                continue;
            }

            if (afterDisconnect)
            {
                ship.GetShipShellsManager().SetShellsCountForEachType(1000000);
            }
            ship.gameObject.AddComponent<GamePlayBot>();
        }
    }
}
