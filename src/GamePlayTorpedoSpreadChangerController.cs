/*
 * Destroys the torpedo-spread UI at start when the player's current ship has no torpedo weapon
 * options.
 */
using UnityEngine;

public class GamePlayTorpedoSpreadChangerController : MonoBehaviour
{
	void Start ()
	{
		string playerShipID = PlayerShipsState.Instance.GetCurrentInUseShip();
		ShipData shipData = ShipsData.Instance.GetShipData(playerShipID);

		if (shipData.WeaponClassOptionsCount(ShipWeaponType.Torpedo) == 0)
		{
			Destroy(gameObject);
		}
	}
}
