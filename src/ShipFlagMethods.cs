/*
 * Extension method that maps each handled ship flag value to a fixed sprite name and fetches the
 * sprite from RuntimeSprites. Any value without a case is reported through CSLog.ThrowException
 * with its integer value, and then null is returned.
 */
using UnityEngine;

public static class ShipFlagMethods {

	public static Sprite GetIcon(this ShipFlag flag) {
		switch(flag) {
			case ShipFlag.ImperialJapaneseNavy:
				return RuntimeSprites.Instance.GetSprite("flag_Japan");

			case ShipFlag.USA:
				return RuntimeSprites.Instance.GetSprite("flag_USA");

			case ShipFlag.Nazi:
				return RuntimeSprites.Instance.GetSprite("flag_Nazi");

			case ShipFlag.RoyalNavyEnsign:
				return RuntimeSprites.Instance.GetSprite("flag_RoyalNavyEnsign");

			case ShipFlag.France:
				return RuntimeSprites.Instance.GetSprite("flag_France");

			case ShipFlag.Russia:
				return RuntimeSprites.Instance.GetSprite("flag_Russia");

			default:
				CSLog.ThrowException("Unknown spec:" + (int)flag);
				return null;
		}
	}
}
