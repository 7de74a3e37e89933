/*
 * Ranks two ships for the score table, best first: a negative result puts a above b. Kills are
 * compared first, then damage done, then current HP, each with the higher value ranking first.
 * Remaining ties go to ship type in GetShipTypeOrder's order, then player level, and finally
 * player name ignoring case.
 */
using UnityEngine;


public class ShipsComparator : MonoBehaviour
{
    public static int Compare(Ship a, Ship b)
    {
        ShipGamePlayData aData = a.GetShipGamePlayData();
        ShipGamePlayData bData = b.GetShipGamePlayData();
        // kills
        if (aData.KilledShips() != bData.KilledShips())
        {
            // Subtracting a from b makes more kills rank first; a with 3 and b with 1 gives -2, so
            // a comes first.
            return bData.KilledShips() - aData.KilledShips();
        }
        // damage done
        if (aData.GetDamageDone() != bData.GetDamageDone())
        {
            return bData.GetDamageDone() - aData.GetDamageDone();
        }
        // hp left
        if (a.GetCurrentHP() != b.GetCurrentHP())
        {
            return b.GetCurrentHP() - a.GetCurrentHP();
        }
        // ship type
        // DD/CR/BB/AC
        ShipType aType = a.GetShipData().GetShipType();
        ShipType bType = b.GetShipData().GetShipType();
        if (aType != bType)
        {
            // A higher order number ranks first; a carrier (4) against a destroyer (1) gives 1 - 4
            // = -3, so the carrier comes first.
            return GetShipTypeOrder(bType) - GetShipTypeOrder(aType);
        }
        // level
        int aLevel = aData.GetPlayerLevel();
        int bLevel = bData.GetPlayerLevel();
        if (aLevel != bLevel)
        {
            return bLevel - aLevel;
        }
        // Ignores case and sorts names ascending; names that differ only in case compare as 0.
        return string.Compare(aData.GetPlayerName(), bData.GetPlayerName(), true);
    }

    /// <summary>
    /// Unknown types go to CSLog.ThrowException; 0 is returned only if that call returns.
    /// </summary>
    public static int GetShipTypeOrder(ShipType type)
    {
        switch (type)
        {
            case ShipType.Destroyer:
                return 1;
            case ShipType.Cruiser:
                return 2;
            case ShipType.Battleship:
                return 3;
            case ShipType.AircraftCarrier:
                return 4;
            default:
                CSLog.ThrowException("Unknown ship type:" + type);
                break;
        }
        return 0;
    }
}
