using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;

/// <summary>
/// Does the part of Unity's scenes, which are not written: for each scene, the component types that make up
/// its jobs. Building a scene creates one object per type, fills their serialized references as the scene
/// would (the scene's own object of that type, the prefab that the field names, else a blank object), then
/// activates them, so that Awake, OnEnable and Start run as on a scene load.
/// </summary>
public static class HostScenes
{
    public static readonly Dictionary<Scenes, Type[]> sComponents = new Dictionary<Scenes, Type[]>
    {
        { Scenes.INIT_SCENE, new[] { typeof(InitSceneController) } },
        { Scenes.LOADING_SCREEN_SCENE, new[] { typeof(LoadingScreenSceneController) } },
        { Scenes.MAIN_MENU_SCENE, new[] {
            typeof(MainMenuSceneController), typeof(MainMenuShipChooser), typeof(MainMenuShipInfo),
            typeof(MainMenuWorkShopButton), typeof(MainMenuCurrency), typeof(MainMenuBeginnerOffer),
            typeof(MainMenuCaptainPackage), typeof(MainMenuAdmiralPackage), typeof(MainMenuFleetAdmiralPackage),
            typeof(MainMenuSupremeCommanderPackage) } },
        { Scenes.WORK_SHOP_SCENE, new[] {
            typeof(WorkShopSceneController), typeof(MainMenuCurrency), typeof(WorkShopSpecificationButton),
            typeof(WorkShopWeaponButton), typeof(WorkShopShellButton), typeof(WorkShopScroller),
            typeof(WorkShopUpgradeInfo), typeof(WorkShopUpgradeButton), typeof(WorkShopUpgradingButton),
            typeof(WorkShopBuyForeverButton), typeof(WorkShopBuyShellsButton), typeof(WorkShopMaxedButton),
            typeof(WorkShopProgresses), typeof(WorkShopShellsInfo), typeof(WorkShopShellsDescription),
            typeof(WorkShopWeaponUnavailableButton) } },
        { Scenes.STORE_SCENE, new[] {
            typeof(StoreSceneController), typeof(MainMenuCurrency), typeof(StoreShipsScroller), typeof(StoreShipInfo),
            typeof(StoreShipState), typeof(StoreBuyForeverButton), typeof(StoreRentingButtons),
            typeof(StoreUseThisShipButton), typeof(StoreLevelNeededButton), typeof(StoreGetFromChestButton),
            typeof(StoreGetItInDailyRewardButton), typeof(StoreRentTimer) } },
        { Scenes.CUSTOMIZE_SCENE, new[] {
            typeof(CustomizeSceneController), typeof(MainMenuCurrency), typeof(CustomizeSceneScroller),
            typeof(CustomizeSceneUpgradeInfo), typeof(CustomizeBuyForeverButton),
            typeof(CustomizeSceneAlreadyPurchasedButton), typeof(CustomizeSceneProgresses) } },
        { Scenes.MARKET_SCENE, new[] { typeof(MarketSceneController), typeof(MainMenuCurrency), typeof(MarketTabs) } },
        { Scenes.SETTINGS_SCENE, new[] { typeof(SettingsSceneController) } },
        { Scenes.ADMIRAL_SCENE, new[] {
            typeof(AdmiralSceneLeaderboardsButtons), typeof(AdmiralStatisticsPlayer), typeof(AdmiralStatisticsRank),
            typeof(AdmiralStatisticsSkill) } },
        { Scenes.WAITING_ROOM, new[] { typeof(WaitingRoomSceneController), typeof(WaitingRoomMap) } },
        { Scenes.GAME_PLAY_SCENE, new[] {
            typeof(GamePlaySceneController), typeof(GamePlayShipsManager), typeof(GamePlayGlobalData),
            typeof(GamePlayStatistics), typeof(ProjectilesManager), typeof(GamePlayBotsController),
            typeof(GamePlayInAirWarplanesManager), typeof(GamePlayTorpedoesManager), typeof(GamePlayCameraLook),
            typeof(GamePlayMovementController), typeof(GamePlayItemsManager), typeof(GamePlayBattleChat),
            typeof(GamePlayMatchState), typeof(GamePlayInBattleUIController), typeof(GamePlayFragsIndicator),
            typeof(GamePlayTimeCheatingCheck), typeof(LevelEndScreenController), typeof(LevelEndScreenRewardPage),
            typeof(LevelEndScreenTeamPage), typeof(LevelEndScreenStatisticsPage) } },
    };

    /// <summary>Values that a scene sets in the inspector and the code cannot run without.</summary>
    public static readonly Dictionary<string, object> sValues = new Dictionary<string, object>
    {
        { "LoadingScreenSceneController.mSplashes", new[] { "Splash" } },
        { "WaitingRoomSceneController.mSplashes", new[] { "Splash" } },
    };

    public static void Build(string sceneName)
    {
        Scenes scene = (Scenes)Enum.Parse(typeof(Scenes), sceneName);
        Type[] types;
        if (!sComponents.TryGetValue(scene, out types))
        {
            return;
        }

        List<GameObject> objects = new List<GameObject>();
        List<Component> components = new List<Component>();
        // Every scene has its camera.
        GameObject camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.SetActive(false);
        components.Add(camera.AddComponent<Camera>());
        objects.Add(camera);
        foreach (Type type in types)
        {
            GameObject go = new GameObject(type.Name);
            go.SetActive(false);
            components.Add(go.AddComponent(type));
            objects.Add(go);
        }
        foreach (Component component in components)
        {
            Fill(component, components);
        }
        foreach (GameObject go in objects)
        {
            go.SetActive(true);
        }
    }

    private static void Fill(Component component, List<Component> scene)
    {
        for (Type t = component.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
        {
            foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (!field.IsPublic && field.GetCustomAttribute<SerializeField>() == null)
                {
                    continue;
                }
                object value;
                if (sValues.TryGetValue(t.Name + "." + field.Name, out value))
                {
                    field.SetValue(component, value);
                    continue;
                }
                object current = field.GetValue(component);
                if (current != null && !(current is UnityEngine.Object && !(UnityEngine.Object)current))
                {
                    continue;
                }
                value = Make(field.FieldType, field.Name, scene, component.transform);
                if (value != null)
                {
                    field.SetValue(component, value);
                }
            }
        }
    }

    private static object Make(Type type, string fieldName, List<Component> scene, Transform owner)
    {
        string name = fieldName.StartsWith("m") && fieldName.Length > 1 && char.IsUpper(fieldName[1]) ? fieldName.Substring(1) : fieldName;
        if (type.IsArray)
        {
            return Array.CreateInstance(type.GetElementType(), 0);
        }
        if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
        {
            return Activator.CreateInstance(type);
        }
        if (!typeof(UnityEngine.Object).IsAssignableFrom(type))
        {
            return null;
        }
        // A prefab that the field names, as the scene would reference it.
        if (System.IO.File.Exists(System.IO.Path.Combine(Resources.Root, "Prefabs", name + ".prefab.json")))
        {
            return Resources.Load("Prefabs/" + name, type);
        }
        if (typeof(Component).IsAssignableFrom(type))
        {
            Component own = scene.FirstOrDefault(c => type.IsAssignableFrom(c.GetType()));
            if (own != null)
            {
                return own;
            }
            GameObject go = new GameObject(name);
            bool engineType = type.Assembly == typeof(GameObject).Assembly;
            // A game component that the scene does not build stays inactive, so its Awake does not run unfilled.
            go.SetActive(engineType);
            go.transform.SetParent(owner, false);
            if (type == typeof(Transform))
            {
                return go.transform;
            }
            if (type == typeof(RectTransform))
            {
                return go.AddComponent<RectTransform>();
            }
            return go.AddComponent(type);
        }
        if (type == typeof(GameObject))
        {
            GameObject go = new GameObject(name);
            go.transform.SetParent(owner, false);
            return go;
        }
        return Resources.Load("Placeholders/" + name, type);
    }
}
