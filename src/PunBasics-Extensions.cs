/*
 * Converts a player's ship loadout and a room's map, weather and start times to and from Photon
 * custom-property hashtables that use short string keys. ComposeUserProperties reads the local
 * player's saved state into a table. The Get* readers, GetSpecificationsLevel,
 * GetShipInitialShells, GetShipInitialTorpedoes and InstantiateWeapons turn such a table back into
 * game objects. GetClearPreps builds a null-valued table covering whichever known keys a table
 * holds. Weapon keys are written by GetWeaponClassOptionKey and rebuilt by GetClearPreps and
 * GetWeaponClassOptionAndLevel from their own copies of the same prefixes, so all three must
 * change together. ShipSpecificationsLevel, ShipInitialShells and ShipInitialTorpedoes hold the
 * decoded values.
 */
using ExitGames.Client.Photon;
using System;
using System.Collections.Generic;
using UnityEngine;

public class PhotonPlayerPropertiesHelper
{
    /// <summary>
    /// All these keys share one property table, so each must stay distinct from every other key in
    /// this class; GetClearPreps rebuilds its key list from these same getters.
    /// </summary>
    public static string GetPlayerInGameIDKey() { return "pig"; }
    public static string GetPlayerInTeamIDKey() { return "pit"; }
    
    public static string GetShipNameKey() { return "sn"; }
    public static string GetPlayerLevelKey() { return "pl"; }
    public static string GetShipFlagKey() { return "fg"; }
    public static string GetShipSignalKey() { return "sg"; }
    public static string GetShipCamoKey() { return "cm"; }

    public static string GetActiveShellTypeKey() { return "ast"; }
    public static string GetActiveSpreadTypeKey() { return "aspt"; }

    /// <summary>
    /// Maps each specification to its fixed key. Any other value goes to CSLog.ThrowException, and
    /// the trailing return null covers that path because C# requires every path to return a value.
    /// </summary>
    public static string GetSpecificationKey(ShipSpecificationType specification)
    {
        switch (specification)
        {
            case ShipSpecificationType.HP:
                return "sh";
            case ShipSpecificationType.Speed:
                return "ss";
            case ShipSpecificationType.Turn:
                return "st";
            case ShipSpecificationType.Radar:
                return "sr";
            case ShipSpecificationType.CarrierWarplanesCount:
                return "sc";
            case ShipSpecificationType.InterceptorsCount:
                return "si";
            default:
                CSLog.ThrowException("Unknown specification:" + (int)specification);
                break;
        }

        return null;
    }

    /// <summary>
    /// Builds "&lt;type prefix&gt;&lt;classIndex&gt;.&lt;option number&gt;". optionName must be the
    /// type's word followed by digits. Remove drops the first word-length characters without
    /// checking them, and int.Parse reads the rest. Example: (MainGun, 2, "Turret15") removes 6
    /// characters, leaving "15", and returns "wm2.15". Leading zeros vanish, so "Turret07" gives
    /// "wm2.7". Torpedo names are cut by "Torpedo". Both warplane types are cut by "Warplane".
    /// </summary>
    public static string GetWeaponClassOptionKey(ShipWeaponType weaponType, int classIndex, string optionName)
    {
        switch (weaponType)
        {
            case ShipWeaponType.MainGun:
                return "wm" + classIndex + "." + int.Parse(optionName.Remove(0, "Turret".Length));

            case ShipWeaponType.SecondGun:
                return "ws" + classIndex + "." + int.Parse(optionName.Remove(0, "Turret".Length));

            case ShipWeaponType.Torpedo:
                return "wt" + classIndex + "." + int.Parse(optionName.Remove(0, "Torpedo".Length));

            case ShipWeaponType.CarrierWarplane:
                return "wc" + classIndex + "." + int.Parse(optionName.Remove(0, "Warplane".Length));
            
            case ShipWeaponType.Interceptor:
                return "wi" + classIndex + "." + int.Parse(optionName.Remove(0, "Warplane".Length));
            
            default:
                CSLog.ThrowException("Unknown weapon type:" + (int)weaponType);
                break;
        }
        
        return null;
    }

    /// <summary>
    /// Gives one count key per shell type. Any other type goes to CSLog.ThrowException, as in
    /// GetSpecificationKey.
    /// </summary>
    public static string GetShellsCountKey(ShellType shellType)
    {
        switch (shellType)
        {
            case ShellType.ArmorPiercing:
                return "shell_ap";
            case ShellType.HiExplosive:
                return "shell_he";
            default:
                CSLog.ThrowException("Unknown shell type:" + (int)shellType);
                break;
        }

        return null;
    }

    /// <summary>
    /// Unboxes the stored value to int. A null value throws on the unbox, so check
    /// HasPlayerInGameID first.
    /// </summary>
    public static int GetPlayerInGameID(Hashtable table)
    {
        return (int)table[GetPlayerInGameIDKey()];
    }

    /// <summary>
    /// Requires the key to be present and its value to be non-null, which is what GetPlayerInGameID
    /// needs to unbox.
    /// </summary>
    public static bool HasPlayerInGameID(Hashtable table)
    {
        string key = GetPlayerInGameIDKey();
        return table.ContainsKey(key) && (table[key] != null);
    }

    public static int GetPlayerInTeamID(Hashtable table)
    {
        return (int)table[GetPlayerInTeamIDKey()];
    }

    public static bool HasPlayerInTeamID(Hashtable table)
    {
        string key = GetPlayerInTeamIDKey();
        return table.ContainsKey(key) && (table[key] != null);
    }
    
    /// <summary>
    /// Casting to string leaves a null value as null instead of throwing, unlike the int getters
    /// above.
    /// </summary>
    public static string GetShipName(Hashtable table)
    {
        return (string)table[GetShipNameKey()];
    }

    public static int GetPlayerLevel(Hashtable table)
    {
        return (int)table[GetPlayerLevelKey()];
    }

    public static string GetFlag(Hashtable table)
    {
        return (string)table[GetShipFlagKey()];
    }

    public static string GetSignal(Hashtable table)
    {
        return (string)table[GetShipSignalKey()];
    }

    public static string GetCamouflage(Hashtable table)
    {
        return (string)table[GetShipCamoKey()];
    }

    /// <summary>
    /// Uses the team key from PunTeams rather than one defined in this class, so the null check
    /// matches that key's value.
    /// </summary>
    public static bool HasPlayerTeam(Hashtable table)
    {
        string key = PunTeams.PlayerPropKey;
        return table.ContainsKey(key) && (table[key] != null);
    }

    /// <summary>
    /// Lists every key this class can write and, for each one the table contains, puts that key
    /// with a null value into a new table. Photon treats a null property value as removal. Keys the
    /// table lacks are left out, and the input table is not modified.
    /// </summary>
    public static Hashtable GetClearPreps(Hashtable table)
    {
        Hashtable result = new Hashtable();

        List<string> allKeys = new List<string>();
        allKeys.Add(GetPlayerInGameIDKey());
        allKeys.Add(GetPlayerInTeamIDKey());
        
        allKeys.Add(GetShipNameKey());
        allKeys.Add(GetPlayerLevelKey());
        allKeys.Add(PunTeams.PlayerPropKey);
        allKeys.Add(GetShipFlagKey());
        allKeys.Add(GetShipSignalKey());
        allKeys.Add(GetShipCamoKey());

        allKeys.Add(GetActiveShellTypeKey());
        allKeys.Add(GetActiveSpreadTypeKey());

        List<ShipSpecificationType> specifications = ShipSpecificationMethods.GetAllSpecifications();
        foreach (ShipSpecificationType specification in specifications)
        {
            allKeys.Add(GetSpecificationKey(specification));
        }
        
        List<ShipWeaponType> weaponTypes = ShipWeaponTypeMethods.GetAllWeaponsTypes();
        foreach (ShipWeaponType weaponType in weaponTypes)
        {
            // Only class indices 0 through 5 are listed here.
            for (int classIndex = 0; classIndex < 6; ++classIndex)
            {
                int optionsCount = 0;
                string optionPrefix = null;
                switch (weaponType)
                {
                    case ShipWeaponType.MainGun:
                        // These option counts and words must match those in
                        // GetWeaponClassOptionAndLevel. A key is cleared only if its option number
                        // falls within 1..optionsCount.
                        optionsCount = 131;
                        optionPrefix = "Turret";
                        break;

                    case ShipWeaponType.SecondGun:
                        optionsCount = 131;
                        optionPrefix = "Turret";
                        break;

                    case ShipWeaponType.Torpedo:
                        optionsCount = 9;
                        optionPrefix = "Torpedo";
                        break;

                    case ShipWeaponType.CarrierWarplane:
                        optionsCount = 14;
                        optionPrefix = "Warplane";
                        break;
                    
                    case ShipWeaponType.Interceptor:
                        optionsCount = 14;
                        optionPrefix = "Warplane";
                        break;
                    
                    default:
                        CSLog.ThrowException("Unknown weapon type:" + (int)weaponType);
                        break;
                }

                // Option numbers start at 1. For MainGun this adds 6 × 131 = 786 candidate keys,
                // "wm0.1" through "wm5.131". Each name such as "Turret131" goes back through
                // GetWeaponClassOptionKey so the format stays identical.
                for (int optionIndex = 1; optionIndex <= optionsCount; ++optionIndex)
                {
                    allKeys.Add(GetWeaponClassOptionKey(weaponType, classIndex, optionPrefix + optionIndex));
                }
            }
        }

        List<ShellType> shellTypes = ShellTypeMethods.GetAllShellTypes();
        foreach (ShellType shellType in shellTypes)
        {
            allKeys.Add(GetShellsCountKey(shellType));
        }

        // Only keys present in the input reach the result, so applying it clears exactly what the
        // table had.
        for (int index = 0; index < allKeys.Count; ++index)
        {
            if (table.ContainsKey(allKeys[index]))
            {
                result[allKeys[index]] = null;
            }
        }

        return result;
    }

    /// <summary>
    /// Snapshots the ship currently in use, as given by PlayerShipsState, into a fresh property
    /// table: name, level, customizations, active shell and spread types, specification levels, one
    /// entry per weapon class, and shell counts.
    /// </summary>
    public static Hashtable ComposeUserProperties()
    {
        string shipName = PlayerShipsState.Instance.GetCurrentInUseShip();
        ShipData shipData = ShipsData.Instance.GetShipData(shipName);

        Hashtable result = new Hashtable();

        result[GetShipNameKey()] = shipName;
        result[GetPlayerLevelKey()] = GameData.Instance.GetPlayerData().CurrentLevel();

        string flag = PlayerShipsState.Instance.GetCustomizeClassOption(shipName, ShipCustomizationType.Flags);
        result[GetShipFlagKey()] = flag;

        string signal = PlayerShipsState.Instance.GetCustomizeClassOption(shipName, ShipCustomizationType.Signals);
        result[GetShipSignalKey()] = signal;

        string camo = PlayerShipsState.Instance.GetCustomizeClassOption(shipName, ShipCustomizationType.Camouflage);
        result[GetShipCamoKey()] = camo;

        ShellType activeShellType = GameData.Instance.GetShells().ActiveShellType(shipName);
        // The enum is stored as a boxed int. Unboxing that int straight to ShellType in
        // GetShipInitialShells works because ShellType's underlying type is int.
        result[GetActiveShellTypeKey()] = (int)activeShellType;

        TorpedoSpreadType activeSpreadType = GameData.Instance.GetTorpedoes().ActiveSpreadType(shipName);
        result[GetActiveSpreadTypeKey()] = (int)activeSpreadType;

        List<ShipSpecificationType> specifications = ShipSpecificationMethods.GetAllSpecifications();
        foreach (ShipSpecificationType specification in specifications)
        {
            // Specifications the ship doesn't treat as valid are left out entirely.
            // GetSpecificationsLevel then reads them back as level 0.
            if (shipData.IsValidSpecification(specification))
            {
                result[GetSpecificationKey(specification)] = PlayerShipsState.Instance.GetSpecificationLevelCheckedSimple(shipName, specification);
            }
        }

        List<ShipWeaponType> weaponTypes = ShipWeaponTypeMethods.GetAllWeaponsTypes();
        foreach (ShipWeaponType weaponType in weaponTypes)
        {
            // Only the selected option of each class is written, giving one key per class.
            // GetWeaponClassOptionAndLevel relies on that and returns the first key it finds.
            for (int classIndex = 0; classIndex < shipData.WeaponClassOptionsCount(weaponType); ++classIndex)
            {
                string optionName = PlayerShipsState.Instance.GetWeaponClassOption(shipName, weaponType, classIndex);
                int optionLevel = PlayerShipsState.Instance.GetWeaponClassOptionLevelCheckedSimple(shipName, weaponType, classIndex, optionName);

                result[GetWeaponClassOptionKey(weaponType, classIndex, optionName)] = optionLevel;
            }
        }

        List<ShellType> shellTypes = ShellTypeMethods.GetAllShellTypes();
        foreach (ShellType shellType in shellTypes)
        {
            result[GetShellsCountKey(shellType)] = GameData.Instance.GetShells().ShellsCount(shipName, shellType);
        }

        return result;
    }

    /// <summary>
    /// Starts every level at 0 through InitDefault, then overrides only the specifications whose
    /// keys are present. Each value must be a boxed int or the cast throws.
    /// </summary>
    public static ShipSpecificationsLevel GetSpecificationsLevel(Hashtable table)
    {
        ShipSpecificationsLevel result = new ShipSpecificationsLevel();
        result.InitDefault();

        object hpLevel = null;
        if (table.TryGetValue(GetSpecificationKey(ShipSpecificationType.HP), out hpLevel))
        {
            result.SetHPSpecificationLevel((int)hpLevel);
        }

        object speedLevel = null;
        if (table.TryGetValue(GetSpecificationKey(ShipSpecificationType.Speed), out speedLevel))
        {
            result.SetSpeedSpecificationLevel((int)speedLevel);
        }

        object turnLevel = null;
        if (table.TryGetValue(GetSpecificationKey(ShipSpecificationType.Turn), out turnLevel))
        {
            result.SetTurnSpecificationLevel((int)turnLevel);
        }

        object radarLevel = null;
        if (table.TryGetValue(GetSpecificationKey(ShipSpecificationType.Radar), out radarLevel))
        {
            result.SetRadarSpecificationLevel((int)radarLevel);
        }

        object warplaneCountLevel = null;
        if (table.TryGetValue(GetSpecificationKey(ShipSpecificationType.CarrierWarplanesCount), out warplaneCountLevel))
        {
            result.SetCarrierWarplanesCountSpecificationLevel((int)warplaneCountLevel);
        }
        
        object interceptorsCountLevel = null;
        if (table.TryGetValue(GetSpecificationKey(ShipSpecificationType.InterceptorsCount), out interceptorsCountLevel))
        {
            result.SetInterceptorsCountSpecificationLevel((int)interceptorsCountLevel);
        }

        return result;
    }

    /// <summary>
    /// Reverses GetWeaponClassOptionKey for one class. It probes option numbers 1..N under the
    /// class prefix and returns the rebuilt option name with its level through the out parameter.
    /// </summary>
    public static string GetWeaponClassOptionAndLevel(Hashtable table, ShipWeaponType weaponType, int classIndex, out int level)
    {
        int optionsCount = 0;
        string optionPrefix = null;
        string optionName = null;
        switch (weaponType)
        {
            case ShipWeaponType.MainGun:
                optionsCount = 131;
                optionPrefix = "wm";
                optionName = "Turret";
                break;

            case ShipWeaponType.SecondGun:
                optionsCount = 131;
                optionPrefix = "ws";
                optionName = "Turret";
                break;

            case ShipWeaponType.Torpedo:
                optionsCount = 9;
                optionPrefix = "wt";
                optionName = "Torpedo";
                break;

            case ShipWeaponType.CarrierWarplane:
                optionsCount = 14;
                optionPrefix = "wc";
                optionName = "Warplane";
                break;
                
            case ShipWeaponType.Interceptor:
                optionsCount = 14;
                optionPrefix = "wi";
                optionName = "Warplane";
                break;
                
            default:
                CSLog.ThrowException("Unknown weapon type:" + (int)weaponType);
                break;
        }
        
        // For example, (Torpedo, 1) gives the prefix "wt1.", which is then probed as "wt1.1"
        // through "wt1.9".
        optionPrefix = optionPrefix + classIndex + ".";

        object currentLevelObject = null;
        // Probes in ascending order and stops at the first hit. The name is rebuilt without
        // leading zeros, so "wm2.15" comes back as "Turret15".
        for (int optionIndex = 1; optionIndex <= optionsCount; ++optionIndex)
        {
            if (table.TryGetValue(optionPrefix + optionIndex, out currentLevelObject))
            {
                level = (int)currentLevelObject;
                return optionName + optionIndex;
            }
        }

        // No key was found for this class, so the result is null with level 0.
        level = 0;
        return null;
    }

    /// <summary>
    /// Starts from the constructor's defaults, ArmorPiercing and 0 for every type, and overrides
    /// them with whatever the table holds.
    /// </summary>
    public static ShipInitialShells GetShipInitialShells(Hashtable table)
    {
        ShipInitialShells result = new ShipInitialShells();

        object activeShellType = ShellType.ArmorPiercing;
        if (table.TryGetValue(GetActiveShellTypeKey(), out activeShellType))
        {
            // The stored value is the boxed int written by ComposeUserProperties. It unboxes to
            // ShellType because the enum's underlying type is int.
            result.SetActiveShellType((ShellType)activeShellType);
        }

        List<ShellType> shellTypes = ShellTypeMethods.GetAllShellTypes();
        foreach (ShellType shellType in shellTypes)
        {
            object shellTypeCountObject = 0;
            if (table.TryGetValue(GetShellsCountKey(shellType), out shellTypeCountObject))
            {
                result.SetShellsCount(shellType, (int)shellTypeCountObject);
            }
        }

        return result;
    }

    /// <summary>
    /// Keeps the Narrow spread from the field initializer unless the table holds a spread type.
    /// That value is a boxed int, unboxed into the enum.
    /// </summary>
    public static ShipInitialTorpedoes GetShipInitialTorpedoes(Hashtable table)
    {
        ShipInitialTorpedoes result = new ShipInitialTorpedoes();

        object activeSpreadType = TorpedoSpreadType.Narrow;
        if (table.TryGetValue(GetActiveSpreadTypeKey(), out activeSpreadType))
        {
            result.SetActiveSpreadType((TorpedoSpreadType)activeSpreadType);
        }

        return result;
    }

    /// <summary>
    /// For each weapon class the ship's data declares, looks up the chosen option and level in the
    /// table and passes both to that class's options object. A class with no matching key passes a
    /// null name and level 0.
    /// </summary>
    public static void InstantiateWeapons(Hashtable table, Ship ship)
    {
        ShipData shipData = ship.GetShipData();

        List<ShipWeaponType> weaponTypes = ShipWeaponTypeMethods.GetAllWeaponsTypes();
        foreach (ShipWeaponType weaponType in weaponTypes)
        {
            for (int classIndex = 0; classIndex < shipData.WeaponClassOptionsCount(weaponType); ++classIndex)
            {
                int optionLevel = 0;
                string optionName = GetWeaponClassOptionAndLevel(table, weaponType, classIndex, out optionLevel);

                shipData.GetWeaponClassOptions(weaponType, classIndex).InstantiateOption(optionName, optionLevel);
            }
        }
    }
}

public static class ShipWeaponTypeMethods
{
    /// <summary>
    /// Adds every integer from MainGun's value to Interceptor's value inclusive, cast to
    /// ShipWeaponType, so the order follows the enum's numbering.
    /// </summary>
    public static List<ShipWeaponType> GetAllWeaponsTypes()
    {
        List<ShipWeaponType> result = new List<ShipWeaponType>();

        for (int weaponTypeIndex = (int)ShipWeaponType.MainGun; weaponTypeIndex <= (int)ShipWeaponType.Interceptor; ++weaponTypeIndex)
        {
            result.Add((ShipWeaponType)weaponTypeIndex);
        }

        return result;
    }

    /// <summary>
    /// Returns a fixed string for each of the five weapon types. Any other value goes to
    /// CSLog.ThrowException, followed by return null.
    /// </summary>
    public static string AsString(this ShipWeaponType weaponType)
    {
        switch (weaponType)
        {
            case ShipWeaponType.MainGun:
                return "ShipWeaponTypeMainGun";

            case ShipWeaponType.SecondGun:
                return "ShipWeaponTypeSecondGun";

            case ShipWeaponType.Torpedo:
                return "ShipWeaponTypeTorpedo";

            case ShipWeaponType.CarrierWarplane:
                return "ShipWeaponTypeCarrierWarplane";
            
            case ShipWeaponType.Interceptor:
                return "ShipWeaponTypeInterceptor";
        }

        CSLog.ThrowException("Wrong weapon type:" + (int)weaponType);
        return null;
    }
}

/// <summary>
/// Holds one level per ship specification. It is filled by one of the Init methods or by the
/// individual setters.
/// </summary>
public class ShipSpecificationsLevel
{
    /// <summary>
    /// ObscuredInt converts implicitly from int on assignment. The getters below convert back with
    /// explicit int casts.
    /// </summary>
    private CodeStage.AntiCheat.ObscuredTypes.ObscuredInt mHPSpecificationLevel;
    private CodeStage.AntiCheat.ObscuredTypes.ObscuredInt mSpeedSpecificationLevel;
    private CodeStage.AntiCheat.ObscuredTypes.ObscuredInt mTurnSpecificationLevel;
    private CodeStage.AntiCheat.ObscuredTypes.ObscuredInt mRadarSpecificationLevel;
    private CodeStage.AntiCheat.ObscuredTypes.ObscuredInt mCarrierWarplanesCountSpecificationLevel;
    private CodeStage.AntiCheat.ObscuredTypes.ObscuredInt mInterceptorsCountSpecificationLevel;

    /// <summary>
    /// Loads each level for the named ship through PlayerShipsState. Unlike ComposeUserProperties,
    /// it reads every specification without checking whether it is valid.
    /// </summary>
    public void InitForLocalPlayer(string shipName)
    {
        mHPSpecificationLevel = PlayerShipsState.Instance.GetSpecificationLevelCheckedSimple(shipName, ShipSpecificationType.HP);
        mSpeedSpecificationLevel = PlayerShipsState.Instance.GetSpecificationLevelCheckedSimple(shipName, ShipSpecificationType.Speed);
        mTurnSpecificationLevel = PlayerShipsState.Instance.GetSpecificationLevelCheckedSimple(shipName, ShipSpecificationType.Turn);
        mRadarSpecificationLevel = PlayerShipsState.Instance.GetSpecificationLevelCheckedSimple(shipName, ShipSpecificationType.Radar);
        mCarrierWarplanesCountSpecificationLevel = PlayerShipsState.Instance.GetSpecificationLevelCheckedSimple(shipName, ShipSpecificationType.CarrierWarplanesCount);
        mInterceptorsCountSpecificationLevel = PlayerShipsState.Instance.GetSpecificationLevelCheckedSimple(shipName, ShipSpecificationType.InterceptorsCount);
    }

    public void InitDefault()
    {
        FullInit(0, 0, 0, 0, 0, 0);
    }

    /// <summary>
    /// Levels are zero-based, so the top level is LevelsCount() - 1. For example, 5 levels give 4.
    /// </summary>
    public void InitMax(string shipName)
    {
        ShipData shipData = ShipsData.Instance.GetShipData(shipName);

        mHPSpecificationLevel = shipData.GetSpecification(ShipSpecificationType.HP).LevelsCount() - 1;
        mSpeedSpecificationLevel = shipData.GetSpecification(ShipSpecificationType.Speed).LevelsCount() - 1;
        mTurnSpecificationLevel = shipData.GetSpecification(ShipSpecificationType.Turn).LevelsCount() - 1;
        mRadarSpecificationLevel = shipData.GetSpecification(ShipSpecificationType.Radar).LevelsCount() - 1;
        mCarrierWarplanesCountSpecificationLevel = shipData.GetSpecification(ShipSpecificationType.CarrierWarplanesCount).LevelsCount() - 1;
        mInterceptorsCountSpecificationLevel = shipData.GetSpecification(ShipSpecificationType.InterceptorsCount).LevelsCount() - 1;
    }

    /// <summary>
    /// Picks each level at the same fraction of its range. With 5 levels and ratio 0.6, Lerp(0, 4,
    /// 0.6) = 2.4, and RoundToInt makes that 2. Ratios 0 and 1 give the lowest and highest levels.
    /// </summary>
    public void InitWithRatio(string shipName, float ratio)
    {
        if ((ratio < 0.0f) || (ratio > 1.0f))
        {
            CSLog.ThrowException("Wrong ration: " + ratio);
        }

        // If execution continues past the range report, Clamp01 keeps the ratio within [0, 1], so
        // Lerp stays inside 0..LevelsCount() - 1.
        ratio = Mathf.Clamp01(ratio);
        ShipData shipData = ShipsData.Instance.GetShipData(shipName);

        mHPSpecificationLevel = Mathf.RoundToInt(Mathf.Lerp(0, shipData.GetSpecification(ShipSpecificationType.HP).LevelsCount() - 1, ratio));
        mSpeedSpecificationLevel = Mathf.RoundToInt(Mathf.Lerp(0, shipData.GetSpecification(ShipSpecificationType.Speed).LevelsCount() - 1, ratio));
        mTurnSpecificationLevel = Mathf.RoundToInt(Mathf.Lerp(0, shipData.GetSpecification(ShipSpecificationType.Turn).LevelsCount() - 1, ratio));
        mRadarSpecificationLevel = Mathf.RoundToInt(Mathf.Lerp(0, shipData.GetSpecification(ShipSpecificationType.Radar).LevelsCount() - 1, ratio));
        mCarrierWarplanesCountSpecificationLevel = Mathf.RoundToInt(Mathf.Lerp(0, shipData.GetSpecification(ShipSpecificationType.CarrierWarplanesCount).LevelsCount() - 1, ratio));
        mInterceptorsCountSpecificationLevel = Mathf.RoundToInt(Mathf.Lerp(0, shipData.GetSpecification(ShipSpecificationType.InterceptorsCount).LevelsCount() - 1, ratio));
    }

    public void FullInit(int hpLevel, int speedLevel, int turnLevel, int radarLevel, int carrierWarplanesCount, int interceptorsCount)
    {
        mHPSpecificationLevel = hpLevel;
        mSpeedSpecificationLevel = speedLevel;
        mTurnSpecificationLevel = turnLevel;
        mRadarSpecificationLevel = radarLevel;
        mCarrierWarplanesCountSpecificationLevel = carrierWarplanesCount;
        mInterceptorsCountSpecificationLevel = interceptorsCount;
    }
    
    public void SetHPSpecificationLevel(int level) { mHPSpecificationLevel = level;}

    /// <summary>
    /// Explicit cast from ObscuredInt back to a plain int. The same pattern applies to each getter
    /// below.
    /// </summary>
    public int GetHPSpecificationLevel() { return (int)mHPSpecificationLevel; }

    public void SetSpeedSpecificationLevel(int level) { mSpeedSpecificationLevel = level; }
    
    public int GetSpeedSpecificationLevel() { return (int)mSpeedSpecificationLevel; }
    
    public void SetTurnSpecificationLevel(int level) { mTurnSpecificationLevel = level; }
    
    public int GetTurnSpecificationLevel() { return (int)mTurnSpecificationLevel; }

    public void SetRadarSpecificationLevel(int level) { mRadarSpecificationLevel = level; }

    public int GetRadarSpecificationLevel() { return (int)mRadarSpecificationLevel; }
    
    public void SetCarrierWarplanesCountSpecificationLevel(int level) { mCarrierWarplanesCountSpecificationLevel = level; }

    public int GetCarrierWarplanesCountSpecificationLevel() { return (int)mCarrierWarplanesCountSpecificationLevel; }
    
    public void SetInterceptorsCountSpecificationLevel(int level) { mInterceptorsCountSpecificationLevel = level; }
    
    public int GetInterceptorsCountSpecificationLevel() { return (int)mInterceptorsCountSpecificationLevel; }
}

/// <summary>
/// Holds the active shell type and a count per shell type for one ship.
/// </summary>
public class ShipInitialShells
{
    private ShellType mActiveShellType;
    private Dictionary<ShellType, int> mShellsCountByType;

    /// <summary>
    /// Seeds every shell type with 0 so that GetShellsCount never hits a missing Dictionary key,
    /// which would throw KeyNotFoundException.
    /// </summary>
    public ShipInitialShells()
    {
        mShellsCountByType = new Dictionary<ShellType, int>();

        mActiveShellType = ShellType.ArmorPiercing;
        List<ShellType> allShellTypes = ShellTypeMethods.GetAllShellTypes();
        foreach (ShellType shellType in allShellTypes)
        {
            SetShellsCount(shellType, 0);
        }
    }

    /// <summary>
    /// Overwrites the active type and every type's count with the saved values for the named ship.
    /// </summary>
    public void ReadFromSaves(string ship)
    {
        mActiveShellType = GameData.Instance.GetShells().ActiveShellType(ship);

        List<ShellType> shellTypes = ShellTypeMethods.GetAllShellTypes();
        foreach (ShellType shellType in shellTypes)
        {
            SetShellsCount(shellType, GameData.Instance.GetShells().ShellsCount(ship, shellType));
        }
    }
    
    public void SetActiveShellType(ShellType shellType)
    {
        mActiveShellType = shellType;
    }

    public void SetShellsCount(ShellType shellType, int count)
    {
        mShellsCountByType[shellType] = count;
    }

    /// <summary>
    /// Sets the same count for every shell type, for example 0 to empty all of them.
    /// </summary>
    public void SetShellsCountForEachType(int count)
    {
        List<ShellType> allShellTypes = ShellTypeMethods.GetAllShellTypes();
        foreach (ShellType shellType in allShellTypes)
        {
            mShellsCountByType[shellType] = count;
        }
    }

    public ShellType ActiveShellType()
    {
        return mActiveShellType;
    }

    /// <summary>
    /// The constructor seeds every known type, so this only throws for a ShellType value outside
    /// GetAllShellTypes.
    /// </summary>
    public int GetShellsCount(ShellType shellType)
    {
        return mShellsCountByType[shellType];
    }
}

/// <summary>
/// Holds only the active torpedo spread, which is Narrow until it is set or read from saves.
/// </summary>
public class ShipInitialTorpedoes
{
    private TorpedoSpreadType mActiveSpreadType = TorpedoSpreadType.Narrow;

    public void ReadFromSaves(string ship)
    {
        mActiveSpreadType = GameData.Instance.GetTorpedoes().ActiveSpreadType(ship);
    }

    public void SetActiveSpreadType(TorpedoSpreadType spreadType)
    {
        mActiveSpreadType = spreadType;
    }

    public TorpedoSpreadType ActiveSpreadType()
    {
        return mActiveSpreadType;
    }
}

/// <summary>
/// Encodes the map in the key name and the weather in its value, and stores room and battle start
/// times as ints.
/// </summary>
public class PhotonRoomPropertiesHelper
{
    /// <summary>
    /// The map's int value becomes part of the key. For example, a map with value 3 gives "map3".
    /// </summary>
    public static string GetMapKey(Map map) { return "map" + (int)map; }
    public static string GetRoomStartTimeKey() { return "rst"; }
    public static string GetBattleStartTimeKey() { return "bst"; }

    /// <summary>
    /// Only writes this map's key and does not remove other map keys already in the table.
    /// GetMapAndWeather then takes the first one in GetAllMaps order.
    /// </summary>
    public static void SetMap(Hashtable table, Map map, Weather weather)
    {
        table[GetMapKey(map)] = (int)weather;
    }

    /// <summary>
    /// Probes each map's key in GetAllMaps order and returns the first one present, with its
    /// boxed-int weather unboxed to Weather.
    /// </summary>
    public static bool GetMapAndWeather(Hashtable table, out Map map, out Weather weather)
    {
        List<Map> maps = MapMethods.GetAllMaps();

        foreach (Map iteratorMap in maps)
        {
            string key = GetMapKey(iteratorMap);
            
            object weatherValue = null;
            if (table.TryGetValue(key, out weatherValue))
            {
                map = iteratorMap;
                weather = (Weather)weatherValue;
                return true;
            }
        }

        // No map key was found, so the method returns false with GreenHills and Sunny as
        // placeholder values.
        map = Map.GreenHills;
        weather = Weather.Sunny;
        return false;
    }
    
    
    public static void SetRoomStartTime(Hashtable table, int time)
    {
        table[GetRoomStartTimeKey()] = time;
    }

    /// <summary>
    /// A missing key reads as 0 instead of throwing.
    /// </summary>
    public static int GetRoomStartTime(Hashtable table)
    {
        string key = GetRoomStartTimeKey();
        
        if (!table.ContainsKey(key))
        {
            return 0;
        }

        return (int)table[key];
    }

    public static void SetBattleStartTime(Hashtable table, int time)
    {
        table[GetBattleStartTimeKey()] = time;
    }

    /// <summary>
    /// Checks for presence and a non-null value. GetBattleStartTime unboxes without checking, so
    /// call this first.
    /// </summary>
    public static bool HasBattleStartTime(Hashtable table)
    {
        string key = GetBattleStartTimeKey();
        return table.ContainsKey(key) && (table[key] != null);
    }

    public static int GetBattleStartTime(Hashtable table)
    {
        return (int)table[GetBattleStartTimeKey()];
    }
}
