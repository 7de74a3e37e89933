/*
 * Destroys the shell-changer UI at start when the player's current ship has no main-gun weapon
 * options.
 */
using UnityEngine;

public class GamePlayShellsChangerController : MonoBehaviour
{
	void Start ()
	{
		string playerShipID = PlayerShipsState.Instance.GetCurrentInUseShip();
		ShipData shipData = ShipsData.Instance.GetShipData(playerShipID);

		if (shipData.WeaponClassOptionsCount(ShipWeaponType.MainGun) == 0)
		{
			Destroy(gameObject);
		}
	}
}
