/*
 * Defines the three item kinds and extension methods that map each kind to an identifier string, a
 * bare item name, a default count and a unit price. Each lookup is a switch over the enum. Any
 * other value is reported through CSLog.ThrowException, after which the method returns null or 0.
 */
using System.Collections.Generic;
using UnityEngine;
using SmartLocalization;

public enum ItemType{
	ShipRepair = 0,
	SpeedIncrease = 1,
	Extinguisher = 2
}

public static class ItemTypeMethods{
	public static List<ItemType> GetAllItems()
	{
		List<ItemType> items = new List<ItemType>();
		// The bound 3 equals the number of enum values, which run from 0 without gaps, so casting
		// each index yields every item; adding an item means raising this bound too.
		for (int i = 0; i < 3; ++i)
		{
			items.Add((ItemType)i);
		}
		return items;
	}

	/// <summary>
	/// Returns the name with an "ItemType" prefix, unlike ToItemName, which returns the bare name.
	/// </summary>
	public static string AsString(this ItemType itemType)
	{
		switch (itemType)
		{
		case ItemType.ShipRepair:
			return "ItemTypeShipRepair";
		case ItemType.SpeedIncrease:
			return "ItemTypeSpeedIncrease";
		case ItemType.Extinguisher:
			return "ItemTypeExtinguisher";
		default:
			CSLog.ThrowException("Unknown item type:" + itemType);
			return null;
		}
	}

	public static string ToItemName(this ItemType itemType)
    {
        switch (itemType)
        {
            case ItemType.ShipRepair:
                return "ShipRepair";
            case ItemType.SpeedIncrease:
                return "SpeedIncrease";
			case ItemType.Extinguisher:
				return "Extinguisher";
			default:
                CSLog.ThrowException("Unknown item type:" + itemType);
                return null;
        }
    }

    /// <summary>
    /// Starting quantity per item kind; ShipRepair and Extinguisher share 10, SpeedIncrease gets
    /// 15.
    /// </summary>
    public static int GetDefaultCount(this ItemType itemType)
    {
        switch (itemType)
        {
            case ItemType.ShipRepair:
                return 10;
            case ItemType.SpeedIncrease:
                return 15;
			case ItemType.Extinguisher:
				return 10;
			default:
                CSLog.ThrowException("Unknown item:" + itemType);
                return 0;
        }
    }

    /// <summary>
    /// Price of one unit; SpeedIncrease (30) is the cheapest of the three.
    /// </summary>
    public static int UnitPrice(this ItemType itemType)
    {
        switch (itemType)
        {
            case ItemType.ShipRepair:
                return 40;
            case ItemType.SpeedIncrease:
                return 30;
			case ItemType.Extinguisher:
				return 40;
			default:
                CSLog.ThrowException("Unknown item:" + itemType);
                return 0;
        }
    }
}
