/*
 * Validates game content at construction. It loads every turret, torpedo, warplane and in-air
 * warplane prefab from Resources and indexes each by name. It then builds a menu instance of each
 * ship, checks its slot layout, specifications, weapon options and colliders, and destroys it.
 * While ships are checked, TestWeapon sets the TestingWeaponBase flags of each referenced prefab,
 * so the final pass can warn about prefabs that no ship uses or that serve more than one role. The
 * prefab dictionaries must be filled before any ship is tested, because the per-weapon checks look
 * prefabs up in them by name.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Wraps the prefab that a carrier warplane weapon refers to. Its key is the weapon name prefixed
/// with "InAirCarrier".
/// </summary>
public class InAirCarrierWarplaneTesting : TestingWeaponBase
{
	public InAirCarrierWarplaneInstance instance;
	
	public InAirCarrierWarplaneTesting (InAirCarrierWarplaneInstance _instance)
	{
		instance = _instance;
	}
};

/// <summary>
/// Holds the usage flags shared by all prefab wrappers. TestWeapon sets them while ships are
/// checked, and the Testing constructor reads them back through UsedTypes.
/// </summary>
public class TestingWeaponBase
{
	public bool usedAsMainGun = false;
	public bool usedAsSecondGun = false;
	public bool usedAsTorpedo = false;
	public bool usedAsWarplane = false;
	public bool usedAsInAirCarrierWarplane = false;
	public bool usedAsInAirInterceptorWarlane = false;

	/// <summary>
	/// Counts how many role flags are set, from 0 to 6. For example, a turret listed as a main gun
	/// on one ship and as a second gun on another has two flags set, so this returns 2, which the
	/// constructor reports as "used as many types".
	/// </summary>
	public int UsedTypes ()
	{
		int count = 0;
		
		if (usedAsMainGun) { ++count; }
		if (usedAsSecondGun) { ++count; }
		if (usedAsTorpedo) { ++count; }
		if (usedAsWarplane) { ++count; }
		if (usedAsInAirCarrierWarplane) { ++count; }
		if (usedAsInAirInterceptorWarlane) { ++count; }
		
		return count;		
	}
};

/// <summary>
/// Wraps the prefab that an interceptor weapon refers to. Its key is the weapon name prefixed with
/// "InAirInterceptor".
/// </summary>
public class InAirInterceptorWarplaneTesting : TestingWeaponBase
{
	public InAirInterceptorWarplaneInstance instance;
	
	public InAirInterceptorWarplaneTesting (InAirInterceptorWarplaneInstance _instance)
	{
		instance = _instance;
	}
};

public class Testing
{
	/// <summary>
	/// Holds the menu instance of each ship, keyed by name from Ships.sShipsName. It is filled
	/// completely before any ship is tested.
	/// </summary>
	private Dictionary<string, Ship> mShips;

	/// <summary>
	/// Usage trackers keyed by prefab name. Entries are set by indexer, so a later prefab with the
	/// same name replaces an earlier one.
	/// </summary>
	private Dictionary <string, TurretTesting> mTurrets;
	private Dictionary <string, TorpedoTesting> mTorpedoes;
	private Dictionary <string, WarplaneTesting> mWarplanes;
	private Dictionary <string, InAirCarrierWarplaneTesting> mInAirCarrierWarplanes;
	private Dictionary <string, InAirInterceptorWarplaneTesting> mInAirInterceptorWarplanes;

	/// <summary>
	/// The same prefabs keyed the same way, used where the checks need a prefab's component
	/// hierarchy rather than its flags.
	/// </summary>
	private Dictionary <string, TurretInstance> mTurretsInstances;
	private Dictionary <string, TorpedoInstance> mTorpedoesInstances;
	private Dictionary <string, WarplaneInstance> mWarplanesInstances;
	private Dictionary <string, InAirCarrierWarplaneInstance> mInAirCarrierWarplanesInstances;
	private Dictionary <string, InAirInterceptorWarplaneInstance> mInAirInterceptorWarplanesInstances;

	
	public Testing ()
	{
		// Specification levels are later checked against sSpecUpgradingTime only, so requiring the
		// price table to have the same length extends that bound to prices too.
		if (ShipData.sSpecUpgradingPrice.Length != ShipData.sSpecUpgradingTime.Length)
		{
			CSLog.ThrowException ("Invalid upgrading data");
		}
		
		// An empty path loads every asset of this type from all Resources folders.
		TurretInstance[] lTurrets = Resources.LoadAll <TurretInstance> (string.Empty);
		
		mTurrets = new Dictionary <string, TurretTesting> ();
		mTurretsInstances = new Dictionary <string, TurretInstance> ();

		foreach (TurretInstance turret in lTurrets) 
		{
			mTurrets [turret.GetName ()] = new TurretTesting (turret);
			mTurretsInstances [turret.GetName ()] = turret;

			// Turrets, torpedoes and warplanes each need a thumbnail sprite named
			// "weaponThumbnail_" plus the prefab name. The two in-air prefab loops below have no
			// such check.
			if (RuntimeSprites.Instance.GetSprite ("weaponThumbnail_" + turret.GetName ()) == null)
			{
				CSLog.ThrowException ("Weapon sprite missing: " + turret.GetName ());
			}

		}

		TorpedoInstance[] lTorpedoes = Resources.LoadAll <TorpedoInstance> (string.Empty);
		
		mTorpedoes = new Dictionary <string, TorpedoTesting> ();
		mTorpedoesInstances = new Dictionary <string, TorpedoInstance> ();

		foreach (TorpedoInstance torpedo in lTorpedoes) 
		{
			mTorpedoes [torpedo.GetName ()] = new TorpedoTesting (torpedo);
			mTorpedoesInstances [torpedo.GetName ()] = torpedo;

			if (RuntimeSprites.Instance.GetSprite ("weaponThumbnail_" + torpedo.GetName ()) == null)
			{
				CSLog.ThrowException ("Weapon sprite missing: " + torpedo.GetName ());
			}
		}

		WarplaneInstance[] lWarplanes = Resources.LoadAll <WarplaneInstance> (string.Empty);

		mWarplanes = new Dictionary <string, WarplaneTesting> ();
		mWarplanesInstances = new Dictionary <string, WarplaneInstance> ();

		foreach (WarplaneInstance warplane in lWarplanes) 
		{
			mWarplanes [warplane.GetName ()] = new WarplaneTesting (warplane);
			mWarplanesInstances [warplane.GetName ()] = warplane;

			if (RuntimeSprites.Instance.GetSprite ("weaponThumbnail_" + warplane.GetName ()) == null)
			{
				CSLog.ThrowException ("Weapon sprite missing: " + warplane.GetName ());
			}
			
		}

		InAirCarrierWarplaneInstance[] lInAirCarrierWarplanes = Resources.LoadAll <InAirCarrierWarplaneInstance> (string.Empty);
		
		mInAirCarrierWarplanes = new Dictionary <string, InAirCarrierWarplaneTesting> ();
		mInAirCarrierWarplanesInstances = new Dictionary <string, InAirCarrierWarplaneInstance> ();
		
		foreach (InAirCarrierWarplaneInstance instance in lInAirCarrierWarplanes) 
		{
			mInAirCarrierWarplanes [instance.GetName ()] = new InAirCarrierWarplaneTesting (instance);
			mInAirCarrierWarplanesInstances [instance.GetName ()] = instance;
		}
		
		InAirInterceptorWarplaneInstance[] lInAirInterceptorWarplanes = Resources.LoadAll <InAirInterceptorWarplaneInstance> (string.Empty);
		
		mInAirInterceptorWarplanes = new Dictionary <string, InAirInterceptorWarplaneTesting> ();
		mInAirInterceptorWarplanesInstances = new Dictionary <string, InAirInterceptorWarplaneInstance> ();
		
		foreach (InAirInterceptorWarplaneInstance instance in lInAirInterceptorWarplanes) 
		{
			mInAirInterceptorWarplanes [instance.GetName ()] = new InAirInterceptorWarplaneTesting (instance);
			mInAirInterceptorWarplanesInstances [instance.GetName ()] = instance;
		}
		
		mShips = new Dictionary<string, Ship> ();
		
		// All menu instances are created first and then tested one by one in the next loop.
		foreach (string shipName in Ships.sShipsName)
		{
			mShips [shipName] = Ships.Instance.GetMenuInstance (shipName);
		}
		
		bool hasDefaultPurchasedShip = false;
		
		foreach (string shipName in Ships.sShipsName)
		{
			Ship lShip = mShips [shipName];
			ShipData lShipData = lShip.GetShipData ();
			
			// Records only whether at least one ship is purchased by default; having more than one
			// such ship is allowed.
			if (lShipData.IsPurchasedByDefault () && !hasDefaultPurchasedShip)
			{
				hasDefaultPurchasedShip = true;
			}
			
			TestShip (lShip);

			// The menu instance is needed only for the checks, so it is destroyed right after
			// TestShip returns.
			MonoBehaviour.Destroy (lShip.gameObject);
		}
		
		if (!hasDefaultPurchasedShip)
		{
			CSLog.ThrowException ("No default purchased ship");
		}
		
		// By this point TestShip has marked every prefab that a ship option refers to. Zero flags
		// means no ship option names the prefab, and more than one means it fills several roles.
		foreach (TurretInstance lTurret in lTurrets)
		{
			int uses = mTurrets [lTurret.GetName ()].UsedTypes ();
			
			if (uses == 0)
			{
				CSLog.LogWarning ("weapon not used: " + lTurret.GetName ());
			}
			else if (uses > 1)
			{
				CSLog.LogWarning ("weapon used as many types: " + lTurret.GetName ());
			}
		}
		
		foreach (TorpedoInstance lTorpedo in lTorpedoes)
		{
			int uses = mTorpedoes [lTorpedo.GetName ()].UsedTypes ();
			
			if (uses == 0)
			{
				CSLog.LogWarning ("weapon not used: " + lTorpedo.GetName ());
			}
			else if (uses > 1)
			{
				CSLog.LogWarning ("weapon used as many types: " + lTorpedo.GetName ());
			}
		}

		// Carrier warplane and interceptor options both set usedAsWarplane, so a warplane prefab
		// used in both roles still counts once here.
		foreach (WarplaneInstance lWarplane in lWarplanes)
		{
			int uses = mWarplanes [lWarplane.GetName ()].UsedTypes ();
			
			if (uses == 0)
			{
				CSLog.LogWarning ("weapon not used: " + lWarplane.GetName ());
			}
			else if (uses > 1)
			{
				CSLog.LogWarning ("weapon used as many types: " + lWarplane.GetName ());
			}
		}
		
		foreach (InAirCarrierWarplaneInstance lInAirCarrierWarplane in lInAirCarrierWarplanes)
		{
			int uses = mInAirCarrierWarplanes [lInAirCarrierWarplane.GetName ()].UsedTypes ();
			
			if (uses == 0)
			{
				CSLog.LogWarning ("weapon not used: " + lInAirCarrierWarplane.GetName ());
			}
			else if (uses > 1)
			{
				CSLog.LogWarning ("weapon used as many types: " + lInAirCarrierWarplane.GetName ());
			}
		}
		
		foreach (InAirInterceptorWarplaneInstance lInAirInterceptorWarplane in lInAirInterceptorWarplanes)
		{
			int uses = mInAirInterceptorWarplanes [lInAirInterceptorWarplane.GetName ()].UsedTypes ();
			
			if (uses == 0)
			{
				CSLog.LogWarning ("weapon not used: " + lInAirInterceptorWarplane.GetName ());
			}
			else if (uses > 1)
			{
				CSLog.LogWarning ("weapon used as many types: " + lInAirInterceptorWarplane.GetName ());
			}
		}
	}
	
	/// <summary>
	/// Checks one ship: its slot counts for its type, every specification, every weapon slot of
	/// every type, and the two named collider children.
	/// </summary>
	private void TestShip (Ship ship)
	{
		ShipData shipData = ship.GetShipData ();
		ShipType shipType = shipData.GetShipType ();
		
		int lMainGunSlots = shipData.WeaponClassOptionsCount (ShipWeaponType.MainGun);
		int lSecondGunSlots = shipData.WeaponClassOptionsCount (ShipWeaponType.SecondGun);
		int lTorpedoSlots = shipData.WeaponClassOptionsCount (ShipWeaponType.Torpedo);
		int lWarplaneSlots = shipData.WeaponClassOptionsCount (ShipWeaponType.CarrierWarplane);
		int lInterceptorSlots = shipData.WeaponClassOptionsCount (ShipWeaponType.Interceptor);
		
		// Slot rules by type. Destroyers need at least one main and one second gun slot, exactly
		// one torpedo slot and no aircraft. Cruisers and battleships need main and second guns, at
		// most one torpedo and one interceptor slot, and no carrier warplanes. Carriers need at
		// least one second gun slot and exactly one carrier warplane slot, with no main gun,
		// torpedo or interceptor slots.
		if (shipType == ShipType.Destroyer)
		{
			if (lMainGunSlots == 0 || lSecondGunSlots == 0 || lTorpedoSlots != 1 || lInterceptorSlots > 0 || lWarplaneSlots > 0)
			{
				CSLog.ThrowException ("Wrong destroyer");
			}
		}
		else if (shipType == ShipType.Cruiser)
		{
			if (lMainGunSlots == 0 || lSecondGunSlots == 0 || lTorpedoSlots > 1 || lInterceptorSlots > 1 || lWarplaneSlots > 0)
			{
				CSLog.ThrowException ("Wrong cruiser");
			}
		}
		else if (shipType == ShipType.Battleship)
		{
			if (lMainGunSlots == 0 || lSecondGunSlots == 0 || lTorpedoSlots > 1 || lInterceptorSlots > 1 || lWarplaneSlots > 0)
			{
				CSLog.ThrowException ("Wrong battleship");
			}
		}
		else if (shipType == ShipType.AircraftCarrier)
		{
			if (lMainGunSlots > 0 || lTorpedoSlots > 0 || lInterceptorSlots > 0 || lSecondGunSlots == 0 || lWarplaneSlots != 1)
			{
				CSLog.ThrowException ("Wrong aircraft carrier");
			}
		}
		else
		{
			CSLog.ThrowException ("Unknown ship type");
		}
		
		List <ShipSpecificationType> lSpecifications = ShipSpecificationMethods.GetAllSpecifications ();		
		
		foreach (ShipSpecificationType type in lSpecifications)
		{
			TestSpecification (ship, type);
		}
		
		List <ShipWeaponType> lWeaponTypes = ShipWeaponTypeMethods.GetAllWeaponsTypes ();
			
		foreach (ShipWeaponType type in lWeaponTypes)
		{
			TestWeaponType (ship, type);
		}
		
		// Transform.Find looks up the child by name. The hull child must carry ShipHullCollider
		// and a MeshCollider with a mesh assigned.
		Transform hullCollider = ship.transform.Find ("HullCollider");
		
		if (hullCollider == null)
		{
			CSLog.ThrowException ("No HullCollider on " + ship.GetName ());
		}
		
		if (hullCollider.GetComponent<ShipHullCollider>() == null)
		{
			CSLog.ThrowException ("No ShipHullCollider on HullCollider for " + ship.GetName ());
		}
		
		if (hullCollider.GetComponent<MeshCollider>().sharedMesh == null)
		{
			CSLog.ThrowException ("No mesh on HullCollider for " + ship.GetName ());
		}
		
		// The deck and tower child follows the same pattern, using ShipDeckAndTowerCollider
		// instead.
		Transform deckAndTowerCollider = ship.transform.Find ("DeckAndTowerCollider");
		
		if (deckAndTowerCollider == null)
		{
			CSLog.ThrowException ("No DeckAndTowerCollider on " + ship.GetName ());
		}
		
		if (deckAndTowerCollider.GetComponent<ShipDeckAndTowerCollider>() == null)
		{
			CSLog.ThrowException ("No ShipDeckAndTowerCollider on DeckAndTowerCollider for " + ship.GetName ());
		}
		
		if (deckAndTowerCollider.GetComponent<MeshCollider>().sharedMesh == null)
		{
			CSLog.ThrowException ("No mesh on DeckAndTowerCollider for " + ship.GetName ());
		}
	}
	
	/// <summary>
	/// Skips specifications the ship does not have. For the rest, each level needs an entry in the
	/// shared upgrading-time table; five levels, for example, need a table of at least five
	/// entries.
	/// </summary>
	private void TestSpecification (Ship ship, ShipSpecificationType specificationType)
	{
		if (!ship.GetShipData ().IsValidSpecification (specificationType))
		{
			return;
		}
		
		ShipSpecification specification = ship.GetShipData ().GetSpecification (specificationType);

		if (specification.LevelsCount () > ShipData.sSpecUpgradingTime.Length)
		{
			CSLog.ThrowException ("Invalid specification upgrading time data");
		}
	}
	
	/// <summary>
	/// Visits every slot (class options) of the given weapon type, in index order.
	/// </summary>
	private void TestWeaponType (Ship ship, ShipWeaponType weaponType)
	{
		ShipData shipData = ship.GetShipData ();
		
		int count = shipData.WeaponClassOptionsCount (weaponType);
		
		for (int index = 0; index < count; ++ index)
		{
			ShipWeaponClassOptions options = shipData.GetWeaponClassOptions (weaponType, index);
			TestWeaponClassOptions (ship, weaponType, options);
		}
	}
	
	/// <summary>
	/// Checks the slot's spots, then walks its option list and tests each weapon. Exactly one
	/// option in each slot must be purchased by default.
	/// </summary>
	private void TestWeaponClassOptions (Ship ship, ShipWeaponType weaponType, ShipWeaponClassOptions weaponClassOptions)
	{
		string shipName = ship.GetName ();
		
		for (int index = 0; index < weaponClassOptions.SpotsCount (); ++index)
		{
			ShipWeaponSpot spot = weaponClassOptions.GetSpot (index);
			TestSpot (ship, weaponType, weaponClassOptions, spot);
		}
		
		bool weaponPurchasedByDefaultFound = false;
		
		ShipWeaponData weapon = weaponClassOptions.GetFirstOption ();
		// GetNextOption takes the current weapon's name and returns the option after it; the loop
		// stops when that result tests false.
		do
		{
			if (weapon.IsPurchasedByDefault ())
			{
				// The first default option found is recorded, and a second one in the same slot
				// raises an error.
				if (!weaponPurchasedByDefaultFound)
				{
					weaponPurchasedByDefaultFound = true;
				}
				else
				{
					CSLog.ThrowException ("More than one weapon purchased by default:" + shipName + ", " + weaponType);
				}
			}
			
			TestWeapon (ship, weaponType, weaponClassOptions, weapon);
			weapon = weaponClassOptions.GetNextOption (weapon.GetName ());
		}
		while (weapon);
		
		if (!weaponPurchasedByDefaultFound)
		{
			CSLog.ThrowException ("No default purchased ship");
		}
	}
	
	private void TestSpot (Ship ship, ShipWeaponType weaponType, ShipWeaponClassOptions weaponClassOptions, ShipWeaponSpot spot)
	{
	}
	
	/// <summary>
	/// Checks the weapon's level data, confirms its prefab exists, runs the per-type checks, and
	/// sets the prefab's usage flag for the final report.
	/// </summary>
	private void TestWeapon (Ship ship, ShipWeaponType weaponType, ShipWeaponClassOptions weaponClassOptions, ShipWeaponData weapon)
	{		
		string shipName = ship.GetName ();
		
		string weaponName = weapon.GetName ();
		
		if (weapon.LevelsCount () == 0)
		{
			CSLog.ThrowException ("Weapon has zero levels:" + shipName + ", " + weaponType + ", " + weapon.GetName ());
		}
		
		// Each weapon level needs its own entry in sWeaponUpgradingTime.
		if (weapon.LevelsCount () > ShipData.sWeaponUpgradingTime.Length)
		{
			CSLog.ThrowException ("Invalid weapon upgrading time data");
		}
		
		// Runs before the per-type branches below, which index the prefab dictionaries by name.
		TestWeaponPresence (ship, weaponType, weapon);
		
		// The result of GetValue is unused. Calling it for each level makes any exception raised
		// for a level's price surface during the check.
		for (int index = 0; index < weapon.LevelsCount (); ++index)
		{
			Price value = weapon.GetLevelPrice (index);
			value.GetValue ();
		}

		if (weaponType == ShipWeaponType.MainGun)
		{
			TestMainGun (ship, weaponClassOptions, weapon);
			mTurrets [weaponName].usedAsMainGun = true;
		}
		else if (weaponType == ShipWeaponType.SecondGun)
		{
			TestSecondGun (ship, weaponClassOptions, weapon);
			mTurrets [weaponName].usedAsSecondGun = true;
		}
		else if (weaponType == ShipWeaponType.Torpedo)
		{
			TestTorpedo (ship, weaponClassOptions, weapon);
			mTorpedoes [weaponName].usedAsTorpedo = true;
		}
		else if (weaponType == ShipWeaponType.CarrierWarplane)
		{
			// A carrier warplane weapon named, for example, Warplane6 marks both the Warplane6
			// prefab and the InAirCarrierWarplane6 prefab as used.
			TestCarrierWarplane (ship, weaponClassOptions, weapon);
			
			string inAirWeaponName = "InAirCarrier" + weaponName;
			
			mWarplanes [weaponName].usedAsWarplane = true;
			mInAirCarrierWarplanes [inAirWeaponName].usedAsInAirCarrierWarplane = true;
		}
		else if (weaponType == ShipWeaponType.Interceptor)
		{
			TestInterceptorWarplane (ship, weaponClassOptions, weapon);
			
			// Uses the same naming with the "InAirInterceptor" prefix, and marks the base warplane
			// with the same usedAsWarplane flag.
			string inAirWeaponName = "InAirInterceptor" + weaponName;
			
			mWarplanes [weaponName].usedAsWarplane = true;
			mInAirInterceptorWarplanes [inAirWeaponName].usedAsInAirInterceptorWarlane = true;
		}
		else
		{
			CSLog.ThrowException ("Unknown weapon type:" + weaponType);
		}
	}
	
	/// <summary>
	/// A main gun prefab needs at least one child under Mesh/Trunk/Ends, a TurretShotFXInstantiator
	/// on Mesh/Trunk/TurretShotFXInstantiator, and a TurretProjectileData on its root.
	/// </summary>
	private void TestMainGun (Ship ship, ShipWeaponClassOptions weaponClassOptions, ShipWeaponData weapon)
	{
		string weaponName = weapon.GetName ();
		TurretInstance gun = mTurretsInstances [weaponName];
		
		Transform lEnds = gun.transform.Find ("Mesh").Find ("Trunk").Find ("Ends");
		
		if (lEnds.childCount == 0)
		{
			CSLog.ThrowException ("Turret has zero ends");
		}
		
		TurretShotFXInstantiator lShotFXInstantiator
			= gun.transform.Find ("Mesh").Find ("Trunk").Find ("TurretShotFXInstantiator").GetComponent <TurretShotFXInstantiator>();
		
		// Unity objects convert to bool, so this test is true when the component is absent.
		if (!lShotFXInstantiator)
		{
			CSLog.ThrowException ("Turret has no shot FX instantiator");
		}
		
		TurretProjectileData lProjectileData = gun.GetComponent <TurretProjectileData> ();
		
		if (!lProjectileData)
		{
			CSLog.ThrowException ("Turret has no projectile data");
		}
	}
	
	/// <summary>
	/// The turret's controller components must match the gun type declared in the weapon data:
	/// AntiShipTurretController exactly when the type is AntiShip, and AntiAircraftTurretController
	/// exactly when it is AntiAircraft.
	/// </summary>
	private void TestSecondGun (Ship ship, ShipWeaponClassOptions weaponClassOptions, ShipWeaponData weapon)
	{
		string shipName = ship.GetName ();
		string weaponName = weapon.GetName ();
		
		// The result of GetComponent converts to bool, which is true when the component is
		// present.
		bool hasAntiShipComponent = mTurrets [weaponName].instance.GetComponent <AntiShipTurretController> ();
		// The cast throws InvalidCastException if the second gun data is not a ShipSecondGunData.
		bool mustHaveAntiShipComponent = ((ShipSecondGunData)weapon).GetGunType () == ShipSecondGunType.AntiShip;
		
		if (hasAntiShipComponent != mustHaveAntiShipComponent)
		{
			CSLog.ThrowException ("hasAntiShipComponent != mustHaveAntiShipComponent = " + shipName + ", " + weapon.GetName ());
		}
		
		bool hasAntiAircraftComponent = mTurrets [weaponName].instance.GetComponent <AntiAircraftTurretController> ();
		bool mustHaveAntiAircraftComponent = ((ShipSecondGunData)weapon).GetGunType () == ShipSecondGunType.AntiAircraft;
		
		if (hasAntiAircraftComponent != mustHaveAntiAircraftComponent)
		{
			CSLog.ThrowException ("hasAntiAircraftComponent != mustHaveAntiAircraftComponent = " + shipName + ", " + weapon.GetName ());
		}
	}
	
	private void TestTorpedo (Ship ship, ShipWeaponClassOptions weaponClassOptions, ShipWeaponData weapon)
	{
	}
	
	/// <summary>
	/// Every carrier warplane option must carry ShipCarrierWarplaneData.
	/// </summary>
	private void TestCarrierWarplane (Ship ship, ShipWeaponClassOptions weaponClassOptions, ShipWeaponData weapon)
	{
		if (!(weapon is ShipCarrierWarplaneData))
		{
			CSLog.ThrowException("Wrong option");
		}
	}
	
	/// <summary>
	/// Every interceptor option must carry ShipInterceptorData.
	/// </summary>
	private void TestInterceptorWarplane (Ship ship, ShipWeaponClassOptions weaponClassOptions, ShipWeaponData weapon)
	{
		if (!(weapon is ShipInterceptorData))
		{
			CSLog.ThrowException("Wrong option");
		}
	}

	/// <summary>
	/// Confirms that a prefab exists for the weapon. Main and second guns are looked up among
	/// turrets and torpedoes among torpedoes. For warplanes, the in-air prefab is looked up under
	/// the prefixed name.
	/// </summary>
	private void TestWeaponPresence (Ship ship, ShipWeaponType weaponType, ShipWeaponData weapon)
	{
		string shipName = ship.GetName ();
		string weaponName = weapon.GetName ();
		
		if (weaponType == ShipWeaponType.MainGun)
		{
			if (!mTurrets.ContainsKey (weaponName))
			{
				CSLog.ThrowException ("Turrets no key in main guns:" + weaponName + ", ship:" + shipName);
			}
		}
		else if (weaponType == ShipWeaponType.SecondGun)
		{
			if (!mTurrets.ContainsKey (weaponName))
			{
				CSLog.ThrowException ("Turrets no key in second guns:" + weaponName + ", ship:" + shipName);
			}
		}
		else if (weaponType == ShipWeaponType.Torpedo)
		{
			if (!mTorpedoes.ContainsKey (weaponName))
			{
				CSLog.ThrowException ("Torpedoes no key:" + weaponName + ", ship:" + shipName);
			}
		}
		else if (weaponType == ShipWeaponType.CarrierWarplane)
		{
			// For example, Warplane6 is looked up as InAirCarrierWarplane6.
			weaponName = "InAirCarrier" + weaponName;
			
			if (!mInAirCarrierWarplanes.ContainsKey (weaponName))
			{
				CSLog.ThrowException ("Carrier warplanes no key:" + weaponName + ", ship:" + shipName);
			}
		}
		else if (weaponType == ShipWeaponType.Interceptor)
		{
			weaponName = "InAirInterceptor" + weaponName;
			
			if (!mInAirInterceptorWarplanes.ContainsKey (weaponName))
			{
				CSLog.ThrowException ("Interceptors no key:" + weaponName + ", ship:" + shipName);
			}
		}
		else
		{
			CSLog.ThrowException ("Unknown weapon type:" + weaponType);
		}
	}
};

/// <summary>
/// Pairs a turret prefab with its usage flags; one turret may serve as a main gun or as a second
/// gun.
/// </summary>
public class TurretTesting : TestingWeaponBase
{
	public TurretInstance instance;
	
	public TurretTesting (TurretInstance _instance)
	{
		instance = _instance;
	}
};

/// <summary>
/// Pairs a torpedo prefab with its usage flag.
/// </summary>
public class TorpedoTesting : TestingWeaponBase
{
	public TorpedoInstance instance;
	
	public TorpedoTesting (TorpedoInstance _instance)
	{
		instance = _instance;
	}
};

/// <summary>
/// Pairs a warplane prefab with its usage flag, which carrier warplane and interceptor slots share.
/// </summary>
public class WarplaneTesting : TestingWeaponBase
{
	public WarplaneInstance instance;
	
	public WarplaneTesting (WarplaneInstance _instance)
	{
		instance = _instance;
	}
};
