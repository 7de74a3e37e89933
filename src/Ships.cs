/*
 * Builds ready-to-use ship objects in three ways: a menu preview, an offline match ship for the
 * local player or a bot, and a networked match ship from a Photon player's custom properties. Each
 * path fills specification, gameplay, customization and ammunition data, loads the prefab from
 * Resources under the ship key and calls Ship.Init. After Init it instantiates weapons, collects
 * renderers and loads customization, in that order in all three paths. Ship keys also map here to
 * display names and to an importance value taken from their position in sShipsName. A single
 * instance is created on first access and kept across scene loads.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class Ships : MonoBehaviour
{
    /// <summary>
    /// Key used when no other ship is chosen; it appears in sShipsName and in both display-name
    /// switches.
    /// </summary>
    public static readonly string sDefaultShip = "RoyalSovereign";
    /// <summary>
    /// Order matters because GetShipImportance ranks a ship by its index here. Each key must match
    /// a prefab name under Resources "Ships/Instances/" and a case in both name switches, spelled
    /// exactly as written.
    /// </summary>
    public static readonly string[] sShipsName = { "Type1936ClassDestroyer", "Fletcher", "Yukikaze", "Majestic", "RoyalSovereign", "Arkansas", "Texas", "Grosser", "Leningrad", "Mahan", "Repulse", "Sangamon", "Deutschland", "Hipper", "Akagi", "Kaga", "Brooklyn", "SanDiego", "Atago", "DesMoines", "Enterprise", "Rodney", "Dunkerque", "Fuso", "Nagato", "Kongo", "Shimakaze", "Scharnhrst", "Hornet", "GrafZeppelin", "Midway", "Bismarck", "Tirpitz", "SouthDakota", "NewJersey", "Iowa", "Yamato", "Musashi", "Missouri", "Montana" };

    /// <summary>
    /// Set only by the Instance getter below.
    /// </summary>
    static Ships sInstance;
    /// <summary>
    /// Created lazily: the first access makes a new GameObject named "Ships", adds this component
    /// to it and marks it DontDestroyOnLoad so the same object survives scene changes.
    /// </summary>
    public static Ships Instance
    {
        get
        {
            if (sInstance == null)
            {
                GameObject ships = new GameObject(typeof(Ships).Name);
                sInstance = ships.AddComponent<Ships>();
                DontDestroyOnLoad(ships);
            }
            return sInstance;
        }
    }

    /// <summary>
    /// Maps a ship key to its long display name by exact, case-sensitive match. Unknown keys are
    /// reported through CSLog.ThrowException, and null is returned only if control comes back from
    /// that call.
    /// </summary>
    public string GetUIFullName(string shipName)
    {
        switch (shipName)
        {
            case "Type1936ClassDestroyer":
                return "Z20 Karl Galster";
            case "Fletcher":
                return "USS Fletcher (DD-445)";
            case "Yukikaze":
                return "IJN Yukikaze";
            case "RoyalSovereign":
                return "HMS Royal Sovereign";
            case "Majestic":
                return "HMS Majestic";
            case "Arkansas":
                return "USS Arkansas (BB-33)";
            case "Texas":
                return "USS Texas (BB-35)";
            case "Grosser":
                return "SMS Grosser Kurfürst";
            case "Dunkerque":
                return "FS Dunkerque";
            case "Rodney":
                return "HMS Rodney (29)";
            case "Fuso":
                return "IJN Fusō";
            case "Nagato":
                return "IJN Nagato";
            case "Kongo":
                return "IJN Kongo";
            case "Leningrad":
                return "Leningrad";
            case "Mahan":
                return "USS Mahan (DD-364)";
            case "Shimakaze":
                return "IJN Shimakaze";
            case "Repulse":
                return "HMS Repulse";
            case "Sangamon":
                return "USS Sangamon (CVE-26)";
            case "Deutschland":
                return "KMS Deutschland";
            case "Hipper":
                return "KMS Admiral Hipper";
            case "Akagi":
                return "IJN Akagi";
            case "Kaga":
                return "IJN Kaga";
            case "Brooklyn":
                return "USS Brooklyn (CL-40)";
            case "SanDiego":
                return "USS San Diego (CL-53)";
            case "Atago":
                return "IJN Atago";
            case "DesMoines":
                return "USS Des Moines (CA-134)";
            case "Enterprise":
                return "USS Enterprise (CV-6)";
            case "Scharnhrst":
                return "KMS Scharnhorst";
            case "Hornet":
                return "USS Hornet (CV-8)";
            case "GrafZeppelin":
                return "KMS Graf Zeppelin (CV-1)";
            case "Midway":
                return "USS Midway (CV-41)";
            case "Bismarck":
                return "KMS Bismarck";
            case "Tirpitz":
                return "KMS Tirpitz";
            case "SouthDakota":
                return "USS South Dakota (BB-57)";
            case "NewJersey":
                return "USS New Jersey (BB-62)";
            case "Iowa":
                return "USS Iowa (BB-61)";
            case "Yamato":
                return "IJN Yamato";
            case "Musashi":
                return "IJN Musashi";
            case "Missouri":
                return "USS Missouri (BB-63)";
            case "Montana":
                return "USS Montana (BB-67)";
        }
        CSLog.ThrowException("Unknown ship key:" + shipName);
        return null;
    }

    /// <summary>
    /// Short display name for the same keys as GetUIFullName; most are the key split into words,
    /// but some differ, e.g. "Type1936ClassDestroyer" gives "Karl Galster". Unknown keys are
    /// handled as in GetUIFullName.
    /// </summary>
    public string GetUIShortName(string shipName)
    {
        switch (shipName)
        {
            case "Type1936ClassDestroyer":
                return "Karl Galster";
            case "Fletcher":
                return "Fletcher";
            case "Yukikaze":
                return "Yukikaze";
            case "RoyalSovereign":
                return "Royal Sovereign";
            case "Majestic":
                return "Majestic";
            case "Arkansas":
                return "Arkansas";
            case "Texas":
                return "Texas";
            case "Grosser":
                return "Grosser Kurfürst";
            case "Dunkerque":
                return "Dunkerque";
            case "Rodney":
                return "Rodney";
            case "Fuso":
                return "Fusō";
            case "Nagato":
                return "IJN Nagato";
            case "Kongo":
                return "Kongo";
            case "Leningrad":
                return "Leningrad";
            case "Mahan":
                return "Mahan";
            case "Shimakaze":
                return "Shimakaze";
            case "Repulse":
                return "Repulse";
            case "Sangamon":
                return "Sangamon";
            case "Deutschland":
                return "Deutschland";
            case "Hipper":
                return "Admiral Hipper";
            case "Akagi":
                return "Akagi";
            case "Kaga":
                return "Kaga";
            case "Brooklyn":
                return "Brooklyn";
            case "SanDiego":
                return "San Diego";
            case "Atago":
                return "Atago";
            case "DesMoines":
                return "Des Moines";
            case "Enterprise":
                return "Enterprise";
            case "Scharnhrst":
                return "Scharnhorst";
            case "Hornet":
                return "Hornet";
            case "GrafZeppelin":
                return "Graf Zeppelin";
            case "Midway":
                return "Midway";
            case "Bismarck":
                return "Bismarck";
            case "Tirpitz":
                return "Tirpitz";
            case "SouthDakota":
                return "South Dakota";
            case "NewJersey":
                return "New Jersey";
            case "Iowa":
                return "Iowa";
            case "Yamato":
                return "Yamato";
            case "Musashi":
                return "Musashi";
            case "Missouri":
                return "Missouri";
            case "Montana":
                return "Montana";
        }
        CSLog.ThrowException("Unknown ship key:" + shipName);
        return null;
    }

    /// <summary>
    /// Used for bot ships in GetOfflineInstance. Half the time (random float below 0.5) it returns
    /// "Default". Otherwise it picks from the flag options listed in ShipsData for this ship, using
    /// an index drawn from 0 to Count - 1.
    /// </summary>
    string GetRandomFlag(string shipName)
    {
        if (MyMath.GetRandomFloat() < 0.5f)
        {
            return "Default";
        }

        ShipData data = ShipsData.Instance.GetShipData(shipName);
        ShipFlagCustomization flagCustomization = data.GetShipFlagCustomization();
        List<ShipFlagCustomizationOption> flagList = flagCustomization.GetCustomizationList();
        return flagList[MyMath.GetRandomInt(0, flagList.Count - 1)].GetName();
    }

    /// <summary>
    /// Same pattern as GetRandomFlag, drawing from the ship's signal options.
    /// </summary>
    string GetRandomSignal(string shipName)
    {
        if (MyMath.GetRandomFloat() < 0.5f)
        {
            return "Default";
        }

        ShipData data = ShipsData.Instance.GetShipData(shipName);
        ShipSignalCustomization signalCustomization = data.GetShipSignalCustomization();
        List<ShipSignalCustomizationOption> signalList = signalCustomization.GetCustomizationList();
        return signalList[MyMath.GetRandomInt(0, signalList.Count - 1)].GetName();
    }

    /// <summary>
    /// Same pattern as GetRandomFlag, drawing from the ship's camouflage options.
    /// </summary>
    string GetRandomCamouflage(string shipName)
    {
        if (MyMath.GetRandomFloat() < 0.5f)
        {
            return "Default";
        }

        ShipData data = ShipsData.Instance.GetShipData(shipName);
        ShipCamouflageCustomization camouflageCustomization = data.GetShipCamouflageCustomization();
        List<ShipCamouflageCustomizationOption> camouflageList = camouflageCustomization.GetCustomizationList();
        return camouflageList[MyMath.GetRandomInt(0, camouflageList.Count - 1)].GetName();
    }

    /// <summary>
    /// Preview ship for the menu, built from the local player's saved name, level, customization
    /// and weapon choices. It is placed on the player team with in-team and in-game IDs of 0, and
    /// created in the InPort state. Unlike the two match builders, it does not notify the gameplay
    /// HUD and minimap systems.
    /// </summary>
    public Ship GetMenuInstance(string shipName)
    {
        string playerName = GameData.Instance.GetPlayerData().PlayerName();
        int playerLevel = GameData.Instance.GetPlayerData().CurrentLevel();

        // Default ammunition objects are passed here; saved shells and torpedoes are read only in
        // the offline player path.
        ShipSpecificationsLevel specifications = new ShipSpecificationsLevel();
        specifications.InitForLocalPlayer(shipName);

        ShipGamePlayData data = new ShipGamePlayData();
        data.Init(playerName, playerLevel, ShipTeam.PlayerTeam, true, 0, 0);
        
        ShipCustomizationData customization = new ShipCustomizationData();
        customization.Init(PlayerShipsState.Instance.GetCustomizeClassOption(shipName, ShipCustomizationType.Flags), PlayerShipsState.Instance.GetCustomizeClassOption(shipName, ShipCustomizationType.Signals), PlayerShipsState.Instance.GetCustomizeClassOption(shipName, ShipCustomizationType.Camouflage));
        
        ShipInitialShells initialShells = new ShipInitialShells();
        ShipInitialTorpedoes initialTorpedos = new ShipInitialTorpedoes();

        // Every builder loads the prefab from this Resources path, so the key must match the asset
        // name. Copying the prefab's name drops the "(Clone)" suffix that Unity adds to
        // instantiated objects.
        Ship prefabShip = Resources.Load<Ship>("Ships/Instances/" + shipName);
        Ship ship = Instantiate(prefabShip);
        ship.name = prefabShip.name;
        ship.Init(data, specifications, customization, initialShells, initialTorpedos, ShipState.InPort);

        InstantiatePlayerWeapons(ship);
        ship.CollectAllRenderers();
        ship.LoadCustomization();
        // Height comes from the ship's buoyancy level so the hull sits at the water line at the
        // origin. UpdatePosition is called only in this builder.
        ship.transform.position = new Vector3(0.0f, ship.GetShipPhysics().GetBuoyancyY(), 0.0f);
        ship.transform.rotation = Quaternion.identity;
        ship.transform.localScale = Vector3.one;
        ship.UpdatePosition();
        return ship;
    }

    /// <summary>
    /// Offline match ship. isPlayer selects between the local player's saved setup and a bot setup.
    /// For a bot, specifications and weapons are scaled by the difficulty ratio, and customization
    /// is randomized. Each type of shell is set to 1000000, and torpedoes are left at their
    /// defaults. The ship starts in the Fighting state, is placed at the spawn spot and is
    /// registered with the ship counter, the info indicators and the minimap.
    /// </summary>
    public Ship GetOfflineInstance(string shipName, string playerName, int playerLevel, ShipTeam team, int inTeamID, int inGameID, bool isPlayer, Transform spot, GamePlayBotDifficultyLevel botDifficultyLevel = GamePlayBotDifficultyLevel.Pro)
    {
        ShipSpecificationsLevel specifications = new ShipSpecificationsLevel();
        if(isPlayer)
            specifications.InitForLocalPlayer(shipName);
        else 
            specifications.InitWithRatio(shipName, GamePlayBotDifficultyLevelMethods.GetAsRatio(botDifficultyLevel));

        ShipGamePlayData data = new ShipGamePlayData();
        data.Init(playerName, playerLevel, team, isPlayer, inTeamID, inGameID);

        ShipCustomizationData customization = new ShipCustomizationData();
        if(isPlayer)
            customization.Init(PlayerShipsState.Instance.GetCustomizeClassOption(shipName, ShipCustomizationType.Flags), PlayerShipsState.Instance.GetCustomizeClassOption(shipName, ShipCustomizationType.Signals), PlayerShipsState.Instance.GetCustomizeClassOption(shipName, ShipCustomizationType.Camouflage));
        else
            customization.Init(GetRandomFlag(shipName), GetRandomSignal(shipName), GetRandomCamouflage(shipName));

        // Player ammunition comes from saves; bots receive a very large fixed count per shell type
        // instead.
        ShipInitialShells initialShells = new ShipInitialShells();
        if (isPlayer)
            initialShells.ReadFromSaves(shipName);
        else
            initialShells.SetShellsCountForEachType(1000000);

        ShipInitialTorpedoes initialTorpedos = new ShipInitialTorpedoes();
        if (isPlayer)
            initialTorpedos.ReadFromSaves(shipName);

        Ship prefabShip = Resources.Load<Ship>("Ships/Instances/" + shipName);
        Ship ship = Instantiate(prefabShip);
        ship.name = prefabShip.name;
        ship.Init(data, specifications, customization, initialShells, initialTorpedos, ShipState.Fighting);

        if (isPlayer)
            InstantiatePlayerWeapons(ship);
        else
            InstantiatetWeaponsWithRatio(ship, GamePlayBotDifficultyLevelMethods.GetAsRatio(botDifficultyLevel));

        ship.CollectAllRenderers();
        ship.LoadCustomization();
        // Only x and z are taken from the spawn spot. The height is replaced by the buoyancy
        // level, and only the spot's yaw is kept, so the ship sits upright at the water line
        // whatever the spot's own height or tilt.
        ship.transform.position = new Vector3(spot.position.x, ship.GetShipPhysics().GetBuoyancyY(), spot.position.z);
        ship.transform.eulerAngles = new Vector3(0.0f, spot.eulerAngles.y, 0.0f);
        ship.transform.localScale = Vector3.one;

        GamePlayShipsTypesAndCount.Instance.OnShipSpawned(ship);
        GamePlayShipInfoIndicators.Instance.OnShipSpawned(ship);
        GamePlayMinimap.Instance.OnShipSpawned(ship);
        return ship;
    }

    /// <summary>
    /// Network match ship. Every setting is read from the player's custom properties, except team
    /// side, nickname and locality, which come from the PhotonPlayer itself. Team is relative to
    /// this client: a player on the same team as PhotonNetwork.player becomes PlayerTeam, and every
    /// other player becomes EnemyTeam. No position is set here, so the ship keeps the prefab's
    /// transform.
    /// </summary>
    public Ship GetMultiplayerInstance(PhotonPlayer player, int viewID)
    {
        ExitGames.Client.Photon.Hashtable playerProperties = player.CustomProperties;
        ShipSpecificationsLevel specifications = PhotonPlayerPropertiesHelper.GetSpecificationsLevel(playerProperties);
        string shipName = PhotonPlayerPropertiesHelper.GetShipName(playerProperties);
        int playerLevel = PhotonPlayerPropertiesHelper.GetPlayerLevel(playerProperties);
        ShipTeam team = player.GetTeam() == PhotonNetwork.player.GetTeam() ? ShipTeam.PlayerTeam : ShipTeam.EnemyTeam;
        int inTeamID = PhotonPlayerPropertiesHelper.GetPlayerInTeamID(playerProperties);
        int inGameID = PhotonPlayerPropertiesHelper.GetPlayerInGameID(playerProperties);
        
        ShipGamePlayData data = new ShipGamePlayData();
        data.Init(player.NickName, playerLevel, team, player.IsLocal, inTeamID, inGameID);

        ShipCustomizationData customization = new ShipCustomizationData();
        customization.Init(PhotonPlayerPropertiesHelper.GetFlag(playerProperties), PhotonPlayerPropertiesHelper.GetSignal(playerProperties), PhotonPlayerPropertiesHelper.GetCamouflage(playerProperties));

        ShipInitialShells initialShells = PhotonPlayerPropertiesHelper.GetShipInitialShells(playerProperties);
        ShipInitialTorpedoes initialTorpedos = PhotonPlayerPropertiesHelper.GetShipInitialTorpedoes(playerProperties);

        Ship prefabShip = Resources.Load<Ship>("Ships/Instances/" + shipName);
        Ship ship = Instantiate(prefabShip);
        ship.name = prefabShip.name;
        // The caller supplies the view ID, so this local copy shares its PhotonView identity with
        // the same ship on other clients; it is set before Init.
        ship.GetComponent<PhotonView>().viewID = viewID;
        ship.Init(data, specifications, customization, initialShells, initialTorpedos, ShipState.Fighting);
        // Weapon choices and levels also come from the player properties rather than local saves.
        PhotonPlayerPropertiesHelper.InstantiateWeapons(playerProperties, ship);
        ship.CollectAllRenderers();
        ship.LoadCustomization();

        GamePlayShipsTypesAndCount.Instance.OnShipSpawned(ship);
        GamePlayShipInfoIndicators.Instance.OnShipSpawned(ship);
        GamePlayMinimap.Instance.OnShipSpawned(ship);
        return ship;
    }

    /// <summary>
    /// For every weapon type and each slot index of that type on this ship, it reads the saved
    /// weapon name and its checked level from PlayerShipsState, then instantiates that option in
    /// the slot.
    /// </summary>
    public void InstantiatePlayerWeapons(Ship ship)
    {
        ShipData shipData = ship.GetShipData();
        string shipName = ship.GetName();
        List<ShipWeaponType> wTypes = ShipWeaponTypeMethods.GetAllWeaponsTypes();
        foreach(ShipWeaponType wType in wTypes)
            for(int i=0;i<shipData.WeaponClassOptionsCount(wType);++i)
            {
                string weaponName = PlayerShipsState.Instance.GetWeaponClassOption(shipName, wType, i);
                int weaponLevelID = PlayerShipsState.Instance.GetWeaponClassOptionLevelCheckedSimple(shipName, wType, i, weaponName);
                shipData.GetWeaponClassOptions(wType, i).InstantiateOption(weaponName, weaponLevelID);
            }
    }

    /// <summary>
    /// Bot loadout. For each slot, ratio picks both the option and its level by linear
    /// interpolation across the ordered choices: 0 gives the first option at level 0, and 1 gives
    /// the last option at its top level.
    /// </summary>
    public void InstantiatetWeaponsWithRatio(Ship ship, float ratio)
    {
        // An out-of-range ratio is reported, then clamped to 0..1 so the indexing below stays in
        // range if control returns.
        if (ratio < 0.0f || ratio > 1.0f)
        {
            CSLog.ThrowException("Wrong ration: " + ratio);
        }
        ratio = Mathf.Clamp01(ratio);

        ShipData shipData = ship.GetShipData();
        List<ShipWeaponType> wTypes = ShipWeaponTypeMethods.GetAllWeaponsTypes();
        foreach (ShipWeaponType wType in wTypes)
            for (int i = 0; i < shipData.WeaponClassOptionsCount(wType); ++i)
            {
                ShipWeaponClassOptions wClass = shipData.GetWeaponClassOptions(wType, i);

                // The slot's options are collected in order by walking GetNextOption from the
                // first one until the result tests false. The first option is added before any
                // check, so GetFirstOption must return a real option.
                ShipWeaponData first = wClass.GetFirstOption();
                List<ShipWeaponData> allOptions = new List<ShipWeaponData>();
                do
                {
                    allOptions.Add(first);
                    first = wClass.GetNextOption(first.GetName());
                }
                while (first);

                // Example: 4 options with ratio 0.5 gives Lerp(0, 3, 0.5) = 1.5, which RoundToInt
                // makes 2, the third option.
                int optionID = Mathf.RoundToInt(Mathf.Lerp(0.0f, allOptions.Count - 1, ratio));
                ShipWeaponData option = allOptions[optionID];

                // The same ratio picks the level within the chosen option, e.g. 5 levels at ratio
                // 0.5 gives Lerp(0, 4, 0.5) = 2.
                int levelID = Mathf.RoundToInt(Mathf.Lerp(0.0f, option.LevelsCount() - 1, ratio));
                wClass.InstantiateOption(option.GetName(), levelID);
            }
    }

    /// <summary>
    /// Puts each slot's default purchased option in place at level 0, ignoring saved choices and
    /// difficulty; nothing in this class calls it.
    /// </summary>
    public void InstantiateDefaultWeapons(Ship ship)
    {
        ShipData shipData = ship.GetShipData();
        List<ShipWeaponType> wTypes = ShipWeaponTypeMethods.GetAllWeaponsTypes();
        foreach (ShipWeaponType wType in wTypes)
        for (int i = 0; i < shipData.WeaponClassOptionsCount(wType); ++i)
        {
            ShipWeaponClassOptions weaponClassOptions = shipData.GetWeaponClassOptions(wType, i);
            weaponClassOptions.InstantiateOption(weaponClassOptions.GetDefaultPurchasedOption().GetName(), 0);
        }
    }

    /// <summary>
    /// Importance is the key's 1-based position divided by the key count, so later keys rank
    /// higher. With 40 keys, "RoyalSovereign" at index 4 gives 5/40 = 0.125, and "Montana", the
    /// last key, gives 1.0. Matching is exact and case-sensitive, and an unknown key returns 0.
    /// </summary>
    public float GetShipImportance(string shipName)
    {
        for(int i=0;i<sShipsName.Length;++i)
            if (sShipsName[i] == shipName)
                return ((float)(i + 1)) / ((float)sShipsName.Length);
        
        return 0.0f;
    }
}
