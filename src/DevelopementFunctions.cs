/*
 * Scans every ship's weapon options and logs a warning naming each ship whose main gun or second
 * gun slots offer a turret from lMainGuns, or whose interceptor slots offer a warplane from
 * lWarplanes. Ship names come from Ships.sShipsName and each ship's data from ShipsData. For each
 * slot it walks the option list from GetFirstOption through GetNextOption until the returned
 * weapon tests false.
 */
using UnityEngine;

public class DevelopementFunctions : MonoBehaviour
{	
	public static void FindAllWeaponUses()
	{
		// Names to search for. Turret names are matched in both main gun and second gun slots, and
		// warplane names are matched in interceptor slots.
		string[] lMainGuns = { "Turret15" };
		string[] lWarplanes = { "Warplane6" };
		
		foreach (string shipName in Ships.sShipsName)
		{
			ShipData shipData = ShipsData.Instance.GetShipData(shipName);
			
			for (int index = 0; index < shipData.WeaponClassOptionsCount(ShipWeaponType.MainGun); ++index)
			{
				ShipWeaponClassOptions options = shipData.GetWeaponClassOptions(ShipWeaponType.MainGun, index);
				ShipWeaponData weapon = options.GetFirstOption();
				do
				{
					foreach (string weaponName in lMainGuns)
					{
						if (weaponName == weapon.GetName())
						{
							// Logs once per matching option in each slot, so a ship that offers
							// the turret in two slots is reported twice.
							CSLog.LogWarning("Main Guns in ship: " + shipName);
						}
					}
					weapon = options.GetNextOption(weapon.GetName());
				}
				while (weapon);
			}

			for (int index = 0; index < shipData.WeaponClassOptionsCount(ShipWeaponType.SecondGun); ++index)
			{
				ShipWeaponClassOptions options = shipData.GetWeaponClassOptions(ShipWeaponType.SecondGun, index);
				ShipWeaponData weapon = options.GetFirstOption();
				do
				{
					foreach (string weaponName in lMainGuns)
					{
						if (weaponName == weapon.GetName())
						{
							CSLog.LogWarning("Second Guns in ship: " + shipName);
						}
					}
					weapon = options.GetNextOption(weapon.GetName());
				}
				while (weapon);
			}
			
			for (int index = 0; index < shipData.WeaponClassOptionsCount(ShipWeaponType.Interceptor); ++index)
			{
				ShipWeaponClassOptions options = shipData.GetWeaponClassOptions(ShipWeaponType.Interceptor, index);
				ShipWeaponData weapon = options.GetFirstOption();
				do
				{
					foreach (string weaponName in lWarplanes)
					{
						if (weaponName == weapon.GetName())
						{
							CSLog.LogWarning("Interceptors in ship: " + shipName);
						}
					}
					weapon = options.GetNextOption(weapon.GetName());
				}
				while (weapon);
			}
		}
	}
}	
