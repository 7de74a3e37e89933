/*
 * Keeps one row of ship-type icons per team. OnShipSpawned instantiates an icon, binds it to the
 * ship, parents it under its team's row and re-sorts that row. OnShipDie finds the ship's icon,
 * recolours it and re-sorts. Stort orders icons by ascending GetShipOrder, so dead ships group
 * first and live ships follow, each by type.
 */
using UnityEngine;
using UnityEngine.UI;

public class GamePlayShipsTypesAndCount : MonoBehaviour 
{
    private static GamePlayShipsTypesAndCount sInstance;

    [SerializeField]
    private RectTransform mPlayerTeam;
    [SerializeField]
    private RectTransform mEnemyTeam;

    [SerializeField]
    private GamePlayShipTypeIcon mGamePlayShipTypeIconPrefab;

    public static GamePlayShipsTypesAndCount Instance
    {
        get { return sInstance; }
    }

    void Awake()
    {
        sInstance = this;
    }

    public void OnShipSpawned(Ship ship)
    {
        GamePlayShipTypeIcon shipTypeIcon = Instantiate(mGamePlayShipTypeIconPrefab);
        // The ship is bound before parenting so that Stort can read the new icon's ship.
        shipTypeIcon.SetShip(ship);

        RectTransform shipsParent = null;
        ShipTeam shipTeam = ship.GetShipGamePlayData().GetTeam();
        if (shipTeam == ShipTeam.PlayerTeam)
        {
            shipsParent = mPlayerTeam;
        }
        else if (shipTeam == ShipTeam.EnemyTeam)
        {
            shipsParent = mEnemyTeam;
        }
        else
        {
            CSLog.ThrowException("Wrong team!" + (int)shipTeam);
        }

        // Passing false keeps the prefab's local UI layout under the row.
        shipTypeIcon.transform.SetParent(shipsParent, false);

        Stort(shipsParent);
    }

    public void OnShipDie(Ship ship)
    {
        RectTransform shipsParent = null;
        ShipTeam shipTeam = ship.GetShipGamePlayData().GetTeam();
        if (shipTeam == ShipTeam.PlayerTeam)
        {
            shipsParent = mPlayerTeam;
        }
        else if (shipTeam == ShipTeam.EnemyTeam)
        {
            shipsParent = mEnemyTeam;
        }
        else
        {
            CSLog.ThrowException("Wrong team!" + (int)shipTeam);
        }

        // This is a linear scan that stops at the first icon bound to the ship. If no icon
        // matches, nothing changes.
        foreach (Transform child in shipsParent)
        {
            GamePlayShipTypeIcon shipTypeIcon = child.GetComponent<GamePlayShipTypeIcon>();

            if (shipTypeIcon.GetShip() == ship)
            {
                shipTypeIcon.OnShipDie();
                // The re-sort reads the ship's current state, so the icon moves into the dead
                // group only if the ship is already Dead when this runs.
                Stort(shipsParent);
                break;
            }
        }
    }

    /// <summary>
    /// Same sibling-swap bubble sort as the scoreboard tables, here keyed on GetShipOrder. Passes
    /// repeat until one makes no move.
    /// </summary>
    private void Stort(RectTransform shipsParent)
    {
        int shipsCount = shipsParent.childCount;
        bool swap;
        do
        {
            swap = false;
            for (int i = 1; i < shipsCount; ++i)
            {
                Transform shipTypeIconTransform0 = shipsParent.GetChild(i - 1);
                Transform shipTypeIconTransform1 = shipsParent.GetChild(i);
                Ship ship0 = shipTypeIconTransform0.GetComponent<GamePlayShipTypeIcon>().GetShip();
                Ship ship1 = shipTypeIconTransform1.GetComponent<GamePlayShipTypeIcon>().GetShip();

                if (GetShipOrder(ship0) > GetShipOrder(ship1))
                {
                    shipTypeIconTransform1.SetSiblingIndex(shipTypeIconTransform0.GetSiblingIndex());
                    swap = true;
                }
            }
        }
        while (swap);
    }

    /// <summary>
    /// Dead ships get -3 to 0 and live ships 1 to 4, so every dead ship sorts before every live
    /// one. Within each group the order is destroyer, cruiser, battleship, then any other type. For
    /// example, a dead battleship (-1) comes before a live destroyer (1).
    /// </summary>
    private int GetShipOrder(Ship ship)
    {
        ShipType shipType = ship.GetShipData().GetShipType();
        if (ship.GetState() == ShipState.Dead)
        {
            if (shipType == ShipType.Destroyer)
            {
                return -3;
            }
            if (shipType == ShipType.Cruiser)
            {
                return -2;
            }
            if (shipType == ShipType.Battleship)
            {
                return -1;
            }

            return 0;
        }

        if (shipType == ShipType.Destroyer)
        {
            return 1;
        }
        if (shipType == ShipType.Cruiser)
        {
            return 2;
        }
        if (shipType == ShipType.Battleship)
        {
            return 3;
        }

        return 4;
    }
}
