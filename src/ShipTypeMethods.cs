/*
 * Extension method that maps each of four ship types to its icon sprite in RuntimeSprites. Other
 * values are reported through CSLog.ThrowException with their integer value.
 */
using UnityEngine;

public static class ShipTypeMethods {

	public static Sprite GetIcon(this ShipType shipType) {
		switch(shipType) {
			case ShipType.Destroyer:
				return RuntimeSprites.Instance.GetSprite("shipTypeDestroyer");

			case ShipType.Cruiser:
				return RuntimeSprites.Instance.GetSprite("shipTypeCruiser");

			case ShipType.Battleship:
				return RuntimeSprites.Instance.GetSprite("shipTypeBattleship");

			case ShipType.AircraftCarrier:
				return RuntimeSprites.Instance.GetSprite("shipTypeAircraftCarrier");

			default:
				CSLog.ThrowException("Unknown spec:" + (int)shipType);
				return null;
		}
	}
}
