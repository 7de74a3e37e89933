/*
 * Converts between ShipBuffType and ShipSpecificationType in both directions. It pairs six
 * same-named members: HP, Speed, Turn, Radar, CarrierWarplanesCount and InterceptorsCount. Any
 * other value goes to CSLog.ThrowException.
 */
using UnityEngine;

public static class ShipBuffTypeMethods {
	/// <summary>
	/// Maps a buff to its specification, e.g. ShipBuffType.Radar gives ShipSpecificationType.Radar;
	/// ShipSpecToBuff below reverses the same six pairs.
	/// </summary>
	public static ShipSpecificationType ShipBuffToSpec(ShipBuffType buff) {
		if (buff == ShipBuffType.HP) {
			return ShipSpecificationType.HP;
		} else if (buff == ShipBuffType.Speed) {
			return ShipSpecificationType.Speed;
		} else if (buff == ShipBuffType.Turn) {
			return ShipSpecificationType.Turn;
		} else if (buff == ShipBuffType.Radar) {
			return ShipSpecificationType.Radar;
		} else if (buff == ShipBuffType.CarrierWarplanesCount) {
			return ShipSpecificationType.CarrierWarplanesCount;
		} else if (buff == ShipBuffType.InterceptorsCount) {
			return ShipSpecificationType.InterceptorsCount;
		}
		// Reached for any buff outside the six pairs; the HP return below is used only if
		// ThrowException returns.
		CSLog.ThrowException("Invalid buff: " + buff);
		return ShipSpecificationType.HP;
	}

	public static ShipBuffType ShipSpecToBuff(ShipSpecificationType spec) {
		if (spec == ShipSpecificationType.HP) {
			return ShipBuffType.HP;
		} else if (spec == ShipSpecificationType.Speed) {
			return ShipBuffType.Speed;
		} else if (spec == ShipSpecificationType.Turn) {
			return ShipBuffType.Turn;
		} else if (spec == ShipSpecificationType.Radar) {
			return ShipBuffType.Radar;
		} else if (spec == ShipSpecificationType.CarrierWarplanesCount) {
			return ShipBuffType.CarrierWarplanesCount;
		} else if (spec == ShipSpecificationType.InterceptorsCount) {
			return ShipBuffType.InterceptorsCount;
		}
		CSLog.ThrowException("Invalid spec: " + spec);
		return ShipBuffType.HP;
	}
}
