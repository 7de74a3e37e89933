/*
 * Assembles a named scene from static tables: sComponents lists the component types to create, and
 * the other tables say what a scene file would otherwise set, such as field values, extra
 * components on the same object, parents, prefab children, button and value-change listeners, and
 * objects that start closed. Build is the single entry point. It creates every object inactive,
 * then runs fixed passes: it parents the objects, adds prefab children, fills serialized fields
 * through Fill, wires change listeners and moves objects under panels held in fields, and only
 * then activates them. Fill takes each field's value from sValues, else keeps a value already set,
 * else asks Make for a prefab, an existing scene component, a new blank object or an empty
 * collection. Objects are matched across tables by the names Build gives them: the type name for
 * the first copy and "Type#n" for later copies, so keys in sValues and sUnder must follow that
 * scheme.
 */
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
    /// <summary>
    /// Order matters here: Build creates, fills and finally activates objects in this order, after
    /// the camera, so earlier entries run Awake and OnEnable first. A type listed n times gets n
    /// objects named Type, Type#1, Type#2 and so on. For example, the five
    /// MarketDollarsPackageController entries become MarketDollarsPackageController through
    /// MarketDollarsPackageController#4, and those are the names that the other tables' "Type#n"
    /// keys address. A scene missing from this table builds nothing.
    /// </summary>
    public static readonly Dictionary<Scenes, Type[]> sComponents = new Dictionary<Scenes, Type[]>
    {
        { Scenes.INIT_SCENE, new[] { typeof(InitSceneController) } },
        { Scenes.LOADING_SCREEN_SCENE, new[] { typeof(LoadingScreenSceneController) } },
        { Scenes.MAIN_MENU_SCENE, new[] {
            typeof(MainMenuSceneController), typeof(MainMenuShipChooser), typeof(MainMenuShipInfo),
            typeof(MainMenuWorkShopButton), typeof(MainMenuCurrency), typeof(MainMenuBeginnerOffer),
            typeof(MainMenuCaptainPackage), typeof(MainMenuAdmiralPackage), typeof(MainMenuFleetAdmiralPackage),
            typeof(MainMenuSupremeCommanderPackage), typeof(iOSMusicButton), typeof(SceneFade) } },
        { Scenes.WORK_SHOP_SCENE, new[] {
            typeof(WorkShopSceneController), typeof(MainMenuCurrency),
            // One button per specification type, per weapon type (each with its class row) and per shell type.
            typeof(WorkShopSpecificationButton), typeof(WorkShopSpecificationButton), typeof(WorkShopSpecificationButton),
            typeof(WorkShopSpecificationButton), typeof(WorkShopSpecificationButton), typeof(WorkShopSpecificationButton),
            typeof(WorkShopWeaponButton), typeof(WorkShopWeaponButton), typeof(WorkShopWeaponButton), typeof(WorkShopWeaponButton),
            typeof(WorkShopWeaponButton), typeof(WorkShopWeaponClass), typeof(WorkShopWeaponClass), typeof(WorkShopWeaponClass),
            typeof(WorkShopWeaponClass), typeof(WorkShopWeaponClass), typeof(WorkShopShellButton), typeof(WorkShopShellButton),
            typeof(WorkShopScroller), typeof(WorkShopUpgradeInfo), typeof(WorkShopUpgradeButton), typeof(WorkShopUpgradingButton),
            typeof(WorkShopBuyForeverButton), typeof(WorkShopBuyShellsButton), typeof(WorkShopBuyShellsButton),
            typeof(WorkShopMaxedButton), typeof(WorkShopProgresses), typeof(WorkShopProgress), typeof(WorkShopProgress),
            typeof(WorkShopProgress), typeof(WorkShopProgress), typeof(WorkShopShellsInfo),
            typeof(WorkShopShellsDescription), typeof(WorkShopWeaponUnavailableButton), typeof(SceneFade) } },
        { Scenes.STORE_SCENE, new[] {
            typeof(StoreSceneController), typeof(MainMenuCurrency), typeof(StoreShipsScroller), typeof(StoreShipInfo),
            typeof(StoreShipState), typeof(StoreBuyForeverButton), typeof(StoreRentingButtons),
            typeof(StoreUseThisShipButton), typeof(StoreLevelNeededButton), typeof(StoreGetFromChestButton),
            typeof(StoreGetItInDailyRewardButton), typeof(StoreRentTimer), typeof(SceneFade) } },
        { Scenes.CUSTOMIZE_SCENE, new[] {
            typeof(CustomizeSceneController), typeof(MainMenuCurrency), typeof(CustomizeSceneScroller),
            typeof(CustomizeSpecificationButton), typeof(CustomizeSpecificationButton), typeof(CustomizeSpecificationButton),
            typeof(CustomizeSceneUpgradeInfo), typeof(CustomizeBuyForeverButton),
            typeof(CustomizeSceneAlreadyPurchasedButton), typeof(CustomizeSceneProgresses), typeof(WorkShopProgress),
            typeof(WorkShopProgress), typeof(WorkShopProgress), typeof(WorkShopProgress), typeof(SceneFade) } },
        { Scenes.MARKET_SCENE, new[] {
            typeof(ChestsPage), typeof(MarketSceneController), typeof(MainMenuCurrency), typeof(MarketTabs),
            typeof(MarketDollarsPackageController), typeof(MarketDollarsPackageController), typeof(MarketDollarsPackageController),
            typeof(MarketDollarsPackageController), typeof(MarketDollarsPackageController),
            typeof(MarketItemsPackageController), typeof(MarketItemsPackageController), typeof(MarketItemsPackageController),
            typeof(MarketGoldPackageController), typeof(MarketPlatinumPackageController),
            typeof(ChestViewWindow), typeof(ChestReelWindow), typeof(ChestReelItem), typeof(ChestBonusSlider),
            typeof(PremiumShopDailySale), typeof(PremiumShopShipSale), typeof(PremiumShopCurrencySale),
            typeof(PremiumShopUiOffer), typeof(PremiumShopUiOffer), typeof(PremiumShopUiOffer),
            typeof(PremiumShopOfferTimer), typeof(PremiumShopUiOfferPopup), typeof(PremiumShopItemDetailsWidget), typeof(SceneFade) } },
        { Scenes.SETTINGS_SCENE, new[] { typeof(SettingsSceneController), typeof(SceneFade) } },
        { Scenes.ADMIRAL_SCENE, new[] {
            typeof(AdmiralSceneController),
            typeof(AdmiralSceneLeaderboardsButtons), typeof(AdmiralSceneLeaderboardList), typeof(AdmiralStatisticsPlayer),
            typeof(AdmiralStatisticsRank), typeof(AdmiralStatisticsSkill), typeof(AdmiralStatisticsTeamPlay),
            typeof(AdmiralStatisticsMainGuns), typeof(AdmiralStatisticsAntiShipGuns), typeof(AdmiralStatisticsAntiAircraftsGuns),
            typeof(AdmiralStatisticsTorpedoes), typeof(AdmiralStatisticsInterceptors), typeof(AdmiralStatisticsTorpedoBombers),
            typeof(AdmiralStatisticsDiveBombers), typeof(SceneFade) } },
        { Scenes.WAITING_ROOM, new[] { typeof(WaitingRoomSceneController), typeof(WaitingRoomMap) } },
        { Scenes.GAME_PLAY_SCENE, new[] {
            typeof(GamePlaySceneController), typeof(GamePlayShipsManager), typeof(GamePlayGlobalData),
            typeof(GamePlayStatistics), typeof(ProjectilesManager), typeof(GamePlayBotsController),
            typeof(GamePlayInAirWarplanesManager), typeof(GamePlayTorpedoesManager), typeof(GamePlayCameraLook),
            typeof(GamePlayMovementController), typeof(GamePlayItemsManager), typeof(GamePlayBattleChat),
            typeof(GamePlayMatchState), typeof(GamePlayInBattleUIController), typeof(GamePlayFragsIndicator),
            typeof(GamePlayTimeCheatingCheck), typeof(GamePlayShipsTypesAndCount), typeof(GamePlayShipInfoIndicators),
            typeof(GamePlayMinimap), typeof(GamePlaySpectator), typeof(GamePlayKillIndicator), typeof(GamePlayVoiceManager),
            typeof(GamePlayDamageFloatingPointsManager), typeof(GamePlayTiltCalibration), typeof(GamePlayProjectileHitFXManager),
            typeof(GamePlayWaterImpactManager), typeof(GamePlayTorpedoHitFXManager), typeof(GamePlayBombHitFXManager),
            typeof(GamePlayFriendlyFireWarning), typeof(GamePlayTorpedoWarning), typeof(GamePlayTorpedoIndicators),
            typeof(GamePlayTorpedoDirectionIndicators), typeof(GamePlayStringsPool), typeof(BulletsManager),
            typeof(GamePlayArmedShipAiming), typeof(GamePlayExitNotification), typeof(GamePlayInBattleUIsBridge),
            typeof(FXPoolManager),
            // The player's weapon controls: aims, weapon buttons, shell and spread changers, items, top bar.
            typeof(GamePlayArmedShipMainGunsAiming), typeof(GamePlayArmedShipTorpedoesAiming), typeof(GamePlayArmedShipInterceptorsAiming),
            typeof(GamePlayArmedShipWeaponsController), typeof(GamePlayArmedShipWeaponsControllerMainGunsState),
            typeof(GamePlayArmedShipWeaponsControllerTorpedoesState), typeof(GamePlayArmedShipWeaponsControllerInterceptorsState),
            typeof(GamePlayAircraftCarrierShipWeaponsController), typeof(GamePlayAircraftCarrierRoutes),
            typeof(GamePlayShellsChangerController), typeof(GamePlayShellsChangerButton), typeof(GamePlayShellsChangerButton),
            typeof(GamePlayTorpedoSpreadChangerController), typeof(GamePlayTorpedoSpreadChangerButton), typeof(GamePlayTorpedoSpreadChangerButton),
            typeof(GamePlayArmedShipTurretAim), typeof(GamePlayArmedShipTorpedoAimHelper), 
            typeof(GamePlayInterceptorWarplaneIndicators), typeof(GamePlayCarrierWarplaneIndicators),
            typeof(GamePlayCarrierWarplaneTargetIndicatorsBridge), typeof(GamePlayCarrierWarplaneTargetIndicators),
            typeof(GamePlayItem), typeof(GamePlayItem), typeof(GamePlayItem), typeof(GamePlayGameInfo),
            // The exit button, and the player's speed and HP.
            typeof(GamePlayToMenuButton), typeof(GamePlayShipSpeedPosition), typeof(GamePlayPlayerShipHP) } },
    };

    /// <summary>Values that a scene sets in the inspector and the code cannot run without.</summary>
    public static readonly Dictionary<string, object> sValues = new Dictionary<string, object>
    {
        { "LoadingScreenSceneController.mSplashes", new[] { "Splash" } },
        { "WaitingRoomSceneController.mSplashes", new[] { "Splash" } },
        { "GamePlaySceneController.mSoundtracks", new[] { "Soundtrack1" } },
        // A string[] for an array of assets: the resources at those paths.
        { "GamePlayProjectileHitFXManager.mPrefabs", new[] { "FX/ProjectileHit" } },
        { "GamePlayTorpedoHitFXManager.mPrefabs", new[] { "FX/TorpedoHit" } },
        { "GamePlayBombHitFXManager.mPrefabs", new[] { "FX/BombHit" } },
        // A Type value: the object of the scene's component of that type (the panels StoreShipState switches).
        { "StoreShipState.mRentTimer", typeof(StoreRentTimer) },
        { "StoreShipState.mRentingButtons", typeof(StoreRentingButtons) },
        { "StoreShipState.mBuyForeverButton", typeof(StoreBuyForeverButton) },
        { "StoreShipState.mGetFromChestButton", typeof(StoreGetFromChestButton) },
        { "StoreShipState.mPurchasedButton", typeof(StoreUseThisShipButton) },
        { "StoreShipState.mLevelNeededButton", typeof(StoreLevelNeededButton) },
        { "StoreShipState.mGetItInDailyRewardButton", typeof(StoreGetItInDailyRewardButton) },
        // "Type#n.mField": the n-th (from 0) object of a type that the scene lists more than once.
        { "CustomizeSceneScroller.mScrollRect", typeof(ScrollRect) },
        { "CustomizeSpecificationButton#1.mSpecificationType", ShipCustomizationType.Signals },
        { "CustomizeSpecificationButton#2.mSpecificationType", ShipCustomizationType.Camouflage },
        { "WorkShopWeaponButton#1.mWeapon", ShipWeaponType.Torpedo },
        { "WorkShopBuyShellsButton#1.mCurrency", PriceCurrency.Gold },
        // The workshop's buttons of each specification, weapon and shell type, each weapon type's class row,
        // and the four bars of the workshop and of Customize (a string: the scene's object of that name).
        { "WorkShopSpecificationButton#1.mSpecificationType", ShipSpecificationType.Speed },
        { "WorkShopSpecificationButton#2.mSpecificationType", ShipSpecificationType.Turn },
        { "WorkShopSpecificationButton#3.mSpecificationType", ShipSpecificationType.Radar },
        { "WorkShopSpecificationButton#4.mSpecificationType", ShipSpecificationType.CarrierWarplanesCount },
        { "WorkShopSpecificationButton#5.mSpecificationType", ShipSpecificationType.InterceptorsCount },
        { "WorkShopWeaponButton#2.mWeapon", ShipWeaponType.SecondGun },
        { "WorkShopWeaponButton#3.mWeapon", ShipWeaponType.CarrierWarplane },
        { "WorkShopWeaponButton#4.mWeapon", ShipWeaponType.Interceptor },
        { "WorkShopWeaponClass.mWeaponButtonPrefab", "WorkShopWeaponButton" },
        { "WorkShopWeaponClass#1.mWeaponButtonPrefab", "WorkShopWeaponButton#1" },
        { "WorkShopWeaponClass#2.mWeaponButtonPrefab", "WorkShopWeaponButton#2" },
        { "WorkShopWeaponClass#3.mWeaponButtonPrefab", "WorkShopWeaponButton#3" },
        { "WorkShopWeaponClass#4.mWeaponButtonPrefab", "WorkShopWeaponButton#4" },
        { "WorkShopShellButton#1.mShellType", ShellType.HiExplosive },
        { "WorkShopProgresses.mProgress1", "WorkShopProgress" },
        { "WorkShopProgresses.mProgress2", "WorkShopProgress#1" },
        { "WorkShopProgresses.mProgress3", "WorkShopProgress#2" },
        { "WorkShopProgresses.mProgress4", "WorkShopProgress#3" },
        { "CustomizeSceneProgresses.mProgress1", "WorkShopProgress" },
        { "CustomizeSceneProgresses.mProgress2", "WorkShopProgress#1" },
        { "CustomizeSceneProgresses.mProgress3", "WorkShopProgress#2" },
        { "CustomizeSceneProgresses.mProgress4", "WorkShopProgress#3" },
        // The battle's second shell and spread buttons, and its three item buttons (the first of each is value 0).
        { "GamePlayShellsChangerButton#1.mShellType", ShellType.HiExplosive },
        { "GamePlayTorpedoSpreadChangerButton#1.mSpreadType", TorpedoSpreadType.Narrow },
        { "GamePlayItem#1.mItemType", ItemType.SpeedIncrease },
        { "GamePlayItem#2.mItemType", ItemType.Extinguisher },
        // The battle controls that GamePlayInBattleUIController fades when the player's ship sinks.
        { "GamePlayInBattleUIController.mAiming", typeof(GamePlayArmedShipAiming) },
        { "GamePlayInBattleUIController.mArmedShipWeaponsController", typeof(GamePlayArmedShipWeaponsController) },
        { "GamePlayInBattleUIController.mAircraftCarrierShipWeaponsController", typeof(GamePlayAircraftCarrierShipWeaponsController) },
        { "GamePlayInBattleUIController.mShellsChangerController", typeof(GamePlayShellsChangerController) },
        { "GamePlayInBattleUIController.mTorpedoSpreadChangerController", typeof(GamePlayTorpedoSpreadChangerController) },
        { "MarketTabs.mChestsPage", typeof(ChestsPage) },
        // The market's five dollar packages and three item packages (the first of each is value 0).
        { "MarketDollarsPackageController#1.mId", 1 },
        { "MarketDollarsPackageController#2.mId", 2 },
        { "MarketDollarsPackageController#3.mId", 3 },
        { "MarketDollarsPackageController#4.mId", 4 },
        { "MarketItemsPackageController#1.mItemType", ItemType.SpeedIncrease },
        { "MarketItemsPackageController#2.mItemType", ItemType.Extinguisher },
        // A string[] for a List of components: the scene's objects of those names, each sale its own offer slots.
        { "PremiumShopDailySale.mShopOffer", typeof(PremiumShopUiOffer) },
        { "PremiumShopShipSale.mShopOffers", new[] { "PremiumShopUiOffer#1" } },
        { "PremiumShopCurrencySale.mShopOffers", new[] { "PremiumShopUiOffer#2" } },
        { "PremiumShopCurrencySale.mProductsForSell", new List<string> { "OfferStandartgold", "OfferConsumables" } },
        { "PremiumShopDailySale.mSaleCalendar", new List<PremiumShopDailySaleDay> { SaleDay("OfferStandartdollars") } },
    };

    /// <summary>Child objects (each with an Image) that a scene keeps under a field's object: "Type.mField" -> count.</summary>
    public static readonly Dictionary<string, int> sChildren = new Dictionary<string, int>
    {
        { "MainMenuShipInfo.mShipStars", 5 },
        { "WorkShopUpgradeInfo.mLevelsTransform", 1 },
    };

    /// <summary>
    /// Fields whose object the scene keeps under the object of another field of the same component (the panel
    /// that the code shows and hides), so they hide with it: "Type.mField" -> "mPanel". A scene object that sValues
    /// names for the field goes there too.
    /// </summary>
    public static readonly Dictionary<string, string> sUnder = new Dictionary<string, string>
    {
        { "GamePlayArmedShipMainGunsAiming.mWarningText", "mWarningWindow" },
        { "GamePlayArmedShipTorpedoesAiming.mWarningText", "mWarningWindow" },
        { "GamePlayArmedShipInterceptorsAiming.mWarningText", "mWarningWindow" },
        // The other battle panels that the code shows and hides.
        { "GamePlayArmedShipTorpedoesAiming.mTime", "mContent" },
        { "GamePlayArmedShipTorpedoesAiming.mDistance", "mContent" },
        { "GamePlayExitNotification.mInBattleState", "mContent" },
        { "GamePlayExitNotification.mEndBattleState", "mContent" },
        { "GamePlayTiltCalibration.mLoadingTimerText", "mLoadingState" },
        { "GamePlayTiltCalibration.mTimerText", "mTimerState" },
        { "GamePlayAircraftCarrierShipWeaponsController.mIdleAircraftsReady", "mIdleState" },
        { "GamePlayAircraftCarrierShipWeaponsController.mIdleTimer", "mIdleState" },
        { "GamePlayAircraftCarrierShipWeaponsController.mIdleTotalTimer", "mIdleState" },
        { "GamePlayAircraftCarrierShipWeaponsController.mIdleAircraftsInAir", "mIdleState" },
        { "GamePlayAircraftCarrierShipWeaponsController.mPlacingAircraftsReady", "mPlacingState" },
        { "GamePlayAircraftCarrierShipWeaponsController.mPlacingTimer", "mPlacingState" },
        { "GamePlayAircraftCarrierShipWeaponsController.mPlacingWaypointsCounter", "mPlacingState" },
        { "GamePlayKillIndicator.mShipName", "mContent" },
        { "GamePlayKillIndicator.mPlayerName", "mContent" },
        { "GamePlayTorpedoWarning.mDistanceText", "mContent" },
        { "GamePlayMatchState.mMapText", "mContent" },
        { "GamePlayMatchState.mTimer", "mContent" },
        { "GamePlayMatchState.mServer", "mContent" },
        { "GamePlayMatchState.mPlayerTeamBestPlayer", "mContent" },
        { "GamePlayMatchState.mPlayerTeamAlivePlayers", "mContent" },
        { "GamePlayMatchState.mEnemyTeamBestPlayer", "mContent" },
        { "GamePlayMatchState.mEnemyTeamAlivePlayers", "mContent" },
        { "GamePlayMatchState.mPlayerTeamTable", "mContent" },
        { "GamePlayMatchState.mEnemyTeamTable", "mContent" },
        // The menu scenes' texts under the panels their code shows and hides; the bars under their groups.
        { "MainMenuCurrency.mDollarsText", "mDollars" },
        { "MainMenuCurrency.mGoldText", "mGold" },
        { "MainMenuCurrency.mPlatinumText", "mPlatinum" },
        { "MainMenuShipInfo.mCarrierWarplanesCountValue", "mCarrierWarplanesCountSpecification" },
        { "MainMenuShipInfo.mInterceptorsCountValue", "mInterceptorsCountSpecification" },
        { "MainMenuBeginnerOffer.mTimer", "mConent" },
        { "MainMenuBeginnerOffer.mOldPrice", "mConent" },
        { "MainMenuBeginnerOffer.mNewPrice", "mConent" },
        { "MainMenuCaptainPackage.mTimer", "mConent" },
        { "MainMenuCaptainPackage.mOldPrice", "mConent" },
        { "MainMenuCaptainPackage.mNewPrice", "mConent" },
        { "MainMenuAdmiralPackage.mTimer", "mConent" },
        { "MainMenuAdmiralPackage.mOldPrice", "mConent" },
        { "MainMenuAdmiralPackage.mNewPrice", "mConent" },
        { "MainMenuFleetAdmiralPackage.mTimer", "mConent" },
        { "MainMenuFleetAdmiralPackage.mOldPrice", "mConent" },
        { "MainMenuFleetAdmiralPackage.mNewPrice", "mConent" },
        { "MainMenuSupremeCommanderPackage.mTimer", "mConent" },
        { "MainMenuSupremeCommanderPackage.mOldPrice", "mConent" },
        { "MainMenuSupremeCommanderPackage.mNewPrice", "mConent" },
        { "WorkShopUpgradeInfo.mTopText", "mContent" },
        { "WorkShopUpgradeInfo.mLevelsTransform", "mContent" },
        { "WorkShopUpgradeButton.mTimeToUpgrade", "mContent" },
        { "WorkShopUpgradeButton.mPriceText", "mContent" },
        { "WorkShopUpgradingButton.mTimerText", "mContent" },
        { "WorkShopUpgradingButton.mPriceText", "mContent" },
        { "WorkShopBuyForeverButton.mPriceText", "mContent" },
        { "WorkShopBuyShellsButton.mShellsCountText", "mContent" },
        { "WorkShopBuyShellsButton.mPriceText", "mContent" },
        { "WorkShopShellsInfo.mTopText", "mContent" },
        { "WorkShopShellsInfo.mBottomText", "mContent" },
        { "WorkShopShellsDescription.mText", "mContent" },
        { "WorkShopProgresses.mLeftProgresses", "mContent" },
        { "WorkShopProgresses.mRightProgresses", "mContent" },
        { "WorkShopProgresses.mProgress1", "mLeftProgresses" },
        { "WorkShopProgresses.mProgress2", "mLeftProgresses" },
        { "WorkShopProgresses.mProgress3", "mRightProgresses" },
        { "WorkShopProgresses.mProgress4", "mRightProgresses" },
        { "CustomizeSceneProgresses.mProgress1", "mLeftProgresses" },
        { "CustomizeSceneProgresses.mProgress2", "mLeftProgresses" },
        { "CustomizeSceneProgresses.mProgress3", "mRightProgresses" },
        { "CustomizeSceneProgresses.mProgress4", "mRightProgresses" },
        { "StoreBuyForeverButton.mRegularPrice", "mRegularShip" },
        { "StoreBuyForeverButton.mPremiumPrice", "mPremiumShip" },
        { "CustomizeBuyForeverButton.mRegularBuy", "mContent" },
        { "CustomizeBuyForeverButton.mPremiumBuy", "mContent" },
        { "CustomizeBuyForeverButton.mRegularPriceText", "mRegularBuy" },
        { "CustomizeBuyForeverButton.mPremiumPriceText", "mPremiumBuy" },
        { "CustomizeBuyForeverButton.mPremiumText", "mPremiumBuy" },
    };

    /// <summary>Components that the scene keeps on the same object as a listed type.</summary>
    public static readonly Dictionary<Type, Type[]> sSameObject = new Dictionary<Type, Type[]>
    {
        { typeof(StoreShipsScroller), new[] { typeof(RectTransform), typeof(ScrollRect) } },
        { typeof(CustomizeSceneScroller), new[] { typeof(RectTransform), typeof(ScrollRect) } },
        { typeof(CustomizeSpecificationButton), new[] { typeof(Button) } },
        { typeof(WorkShopSpecificationButton), new[] { typeof(Button) } },
        { typeof(WorkShopWeaponButton), new[] { typeof(Button) } },
        { typeof(WorkShopProgress), new[] { typeof(CanvasGroup) } },
        { typeof(PremiumShopOfferTimer), new[] { typeof(CanvasGroup) } },
        { typeof(GamePlayInBattleUIController), new[] { typeof(CanvasGroup) } },
        { typeof(GamePlayShipInfoIndicators), new[] { typeof(RectTransform), typeof(CanvasGroup) } },
        { typeof(GamePlayTorpedoIndicators), new[] { typeof(RectTransform) } },
        { typeof(GamePlayTorpedoDirectionIndicators), new[] { typeof(RectTransform) } },
        { typeof(GamePlayArmedShipAiming), new[] { typeof(CanvasGroup) } },
        { typeof(BulletsManager), new[] { typeof(MeshFilter) } },
        { typeof(GamePlayTorpedoesManager), new[] { typeof(MeshFilter) } },
        { typeof(GamePlayAircraftCarrierRoutes), new[] { typeof(MeshFilter) } },
        { typeof(GamePlayArmedShipMainGunsAiming), new[] { typeof(RectTransform), typeof(CanvasGroup) } },
        { typeof(GamePlayArmedShipTorpedoesAiming), new[] { typeof(RectTransform), typeof(CanvasGroup) } },
        { typeof(GamePlayArmedShipInterceptorsAiming), new[] { typeof(CanvasGroup) } },
        { typeof(GamePlayShellsChangerButton), new[] { typeof(Animator) } },
        { typeof(GamePlayTorpedoSpreadChangerButton), new[] { typeof(Animator) } },
        { typeof(GamePlayInterceptorWarplaneIndicators), new[] { typeof(RectTransform) } },
        { typeof(GamePlayCarrierWarplaneIndicators), new[] { typeof(RectTransform) } },
        { typeof(GamePlayCarrierWarplaneTargetIndicators), new[] { typeof(MeshFilter) } },
        // The CanvasGroups that GamePlayInBattleUIController fades.
        { typeof(GamePlayArmedShipWeaponsController), new[] { typeof(CanvasGroup) } },
        { typeof(GamePlayAircraftCarrierShipWeaponsController), new[] { typeof(CanvasGroup) } },
        { typeof(GamePlayShellsChangerController), new[] { typeof(CanvasGroup) } },
        { typeof(GamePlayTorpedoSpreadChangerController), new[] { typeof(CanvasGroup) } },
    };

    /// <summary>Objects that the scene keeps under another listed object (so they go when it is destroyed).</summary>
    public static readonly Dictionary<Type, Type> sParents = new Dictionary<Type, Type>
    {
        { typeof(GamePlayArmedShipMainGunsAiming), typeof(GamePlayArmedShipAiming) },
        { typeof(GamePlayArmedShipTorpedoesAiming), typeof(GamePlayArmedShipAiming) },
        { typeof(GamePlayArmedShipInterceptorsAiming), typeof(GamePlayArmedShipAiming) },
        { typeof(GamePlayArmedShipTurretAim), typeof(GamePlayArmedShipMainGunsAiming) },
        { typeof(GamePlayArmedShipWeaponsControllerMainGunsState), typeof(GamePlayArmedShipWeaponsController) },
        { typeof(GamePlayArmedShipWeaponsControllerTorpedoesState), typeof(GamePlayArmedShipWeaponsController) },
        { typeof(GamePlayArmedShipWeaponsControllerInterceptorsState), typeof(GamePlayArmedShipWeaponsController) },
        { typeof(GamePlayShellsChangerButton), typeof(GamePlayShellsChangerController) },
        { typeof(GamePlayTorpedoSpreadChangerButton), typeof(GamePlayTorpedoSpreadChangerController) },
        { typeof(GamePlayCarrierWarplaneTargetIndicators), typeof(GamePlayCarrierWarplaneTargetIndicatorsBridge) },
        // The battle UI that GamePlayInBattleUIController hides when the battle ends.
        { typeof(GamePlayArmedShipAiming), typeof(GamePlayInBattleUIController) },
        { typeof(GamePlayArmedShipWeaponsController), typeof(GamePlayInBattleUIController) },
        { typeof(GamePlayAircraftCarrierShipWeaponsController), typeof(GamePlayInBattleUIController) },
        { typeof(GamePlayShellsChangerController), typeof(GamePlayInBattleUIController) },
        { typeof(GamePlayTorpedoSpreadChangerController), typeof(GamePlayInBattleUIController) },
        { typeof(GamePlayToMenuButton), typeof(GamePlayInBattleUIController) },
        { typeof(GamePlayShipSpeedPosition), typeof(GamePlayInBattleUIController) },
        { typeof(GamePlayPlayerShipHP), typeof(GamePlayInBattleUIController) },
    };

    /// <summary>
    /// Objects that the scene keeps under the object of a field of another listed component (the page or panel
    /// that the code shows and hides), so they show only with it: Type -> "Type.mField".
    /// </summary>
    public static readonly Dictionary<Type, string> sFieldParents = new Dictionary<Type, string>
    {
        // Each market tab's page holds its own controllers.
        { typeof(PremiumShopDailySale), "MarketTabs.mMarketPage" },
        { typeof(PremiumShopShipSale), "MarketTabs.mMarketPage" },
        { typeof(PremiumShopCurrencySale), "MarketTabs.mMarketPage" },
        { typeof(PremiumShopUiOffer), "MarketTabs.mMarketPage" },
        { typeof(PremiumShopOfferTimer), "MarketTabs.mMarketPage" },
        { typeof(MarketGoldPackageController), "MarketTabs.mGoldPage" },
        { typeof(MarketPlatinumPackageController), "MarketTabs.mGoldPage" },
        { typeof(MarketDollarsPackageController), "MarketTabs.mDollarsPage" },
        { typeof(MarketItemsPackageController), "MarketTabs.mItemsPage" },
        { typeof(ChestViewWindow), "MarketTabs.mChestsPage" },
        { typeof(ChestReelWindow), "MarketTabs.mChestsPage" },
        { typeof(ChestReelItem), "MarketTabs.mChestsPage" },
        { typeof(ChestBonusSlider), "MarketTabs.mChestsPage" },
        // The item buttons, in the items panel that GamePlayInBattleUIController hides when the ship sinks.
        { typeof(GamePlayItem), "GamePlayInBattleUIController.mItemsController" },
    };

    /// <summary>
    /// Objects of a prefab that the scene holds instances of under a listed object: Type -> "Prefab:Object" paths
    /// (the prefab's resource path, then the object's path in it).
    /// </summary>
    public static readonly Dictionary<Type, string[]> sPrefabObjects = new Dictionary<Type, string[]>
    {
        // The chests page's three chest buttons, each the chest that it passes to ChestViewWindow.ShowMessage
        // (`press ChestStandart`, `ChestPremium`, `ChestDaily`).
        { typeof(ChestsPage), new[] { "Chests:ChestStandart", "Chests:ChestPremium", "Chests:ChestDaily" } },
    };

    /// <summary>
    /// Listeners that the scene sets on the buttons of those objects (a button that passes its own component to a
    /// handler on another object): the component's type -> what a tap does. Each such object gets its Button.
    /// </summary>
    public static readonly Dictionary<Type, Action<Component>> sOnClick = new Dictionary<Type, Action<Component>>
    {
        // A chest button opens the chest view with its chest, as ChestBonusSlider opens it with the epic chest.
        { typeof(ChestReference), chest => {
            // The chest button is instantiated under the ChestsPage object, so a tap always comes
            // from that page, and GetViewPage supplies the window to open.
            ChestViewWindow window = UnityEngine.Object.FindObjectOfType<ChestsPage>().GetViewPage();
            // The tapped component is passed on as it is; the cast holds because sOnClick is keyed
            // by the component's exact type, which Build checks before adding this listener.
            window.ShowMessage((ChestReference)chest);
            // Activation comes after ShowMessage, so the chest is handed over before the window,
            // which starts inactive through sStartInactive, runs its OnEnable.
            window.gameObject.SetActive(true);
        } },
    };

    /// <summary>
    /// Handlers that the scene hands a control's change event to (onValueChanged of the Dropdown or Toggle that a
    /// field holds; the handler reads the control's value itself): "Type.mField" -> the owner's handler.
    /// </summary>
    public static readonly Dictionary<string, Action<Component>> sOnValueChanged = new Dictionary<string, Action<Component>>
    {
        { "SettingsSceneController.mGraphicsLevel", settings => ((SettingsSceneController)settings).OnGraphicsLevelChanged() },
        { "SettingsSceneController.mWaterQuality", settings => ((SettingsSceneController)settings).OnWaterQualityChanged() },
        { "SettingsSceneController.mReflections", settings => ((SettingsSceneController)settings).OnReflectionsChanged() },
        { "SettingsSceneController.mPostProcessing", settings => ((SettingsSceneController)settings).OnPostprocessingChanged() },
        { "SettingsSceneController.mControlType", settings => ((SettingsSceneController)settings).OnControlTypeChanged() },
        { "SettingsSceneController.mFogEnabled", settings => ((SettingsSceneController)settings).OnFogChanged() },
    };

    /// <summary>
    /// Fields whose prefab the scene holds an instance of, under the field's owner, rather than the prefab asset
    /// itself (a template that the code instantiates): "Type.mField".
    /// </summary>
    public static readonly HashSet<string> sPrefabInstances = new HashSet<string>
    {
        // The settings' dropdowns.
        "SettingsSceneController.mGraphicsLevel", "SettingsSceneController.mWaterQuality",
        "SettingsSceneController.mReflections", "SettingsSceneController.mPostProcessing",
        "SettingsSceneController.mControlType",
    };

    /// <summary>Windows that the scene keeps closed until the player opens them.</summary>
    public static readonly HashSet<Type> sStartInactive = new HashSet<Type>
    {
        typeof(ChestViewWindow), typeof(ChestReelWindow), typeof(PremiumShopUiOfferPopup),
        // The market tabs open it (it is built first, so that on leaving it goes before the currency it reads).
        typeof(ChestsPage),
    };

    /// <summary>
    /// Builds one calendar day whose offer list is the given product names, for the daily sale's
    /// mSaleCalendar entry in sValues. The field is private, so it is set by reflection; the lookup
    /// fails if the day type has no instance field named mOfferList, and SetValue throws if that
    /// field cannot hold a List&lt;string&gt;.
    /// </summary>
    private static PremiumShopDailySaleDay SaleDay(params string[] offers)
    {
        // The day starts from its default state; only mOfferList is changed below.
        PremiumShopDailySaleDay day = new PremiumShopDailySaleDay();
        // offers.ToList() gives each day a fresh list, so days never share one;
        // SaleDay("OfferStandartdollars") yields a day whose list holds that single name.
        typeof(PremiumShopDailySaleDay).GetField("mOfferList", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(day, offers.ToList());
        return day;
    }

    /// <summary>
    /// Creates the named scene's objects and brings them to life in fixed passes. Each pass relies
    /// on the ones before it, so their order must be kept. A name that is not a Scenes member makes
    /// Enum.Parse throw; a member without an sComponents entry returns with nothing created.
    /// </summary>
    public static void Build(string sceneName)
    {
        // This parse is case-sensitive, so the name must match the enum member exactly, e.g.
        // "STORE_SCENE".
        Scenes scene = (Scenes)Enum.Parse(typeof(Scenes), sceneName);
        Type[] types;
        // The lookup decides whether the scene is built at all; the camera below is made only
        // after it succeeds.
        if (!sComponents.TryGetValue(scene, out types))
        {
            // A scene with no table entry gets no objects, not even the camera.
            return;
        }

        // objects holds every built GameObject in creation order. The naming count reads this
        // list, and the final pass activates objects from it.
        List<GameObject> objects = new List<GameObject>();
        // components holds only the first component put on each object, that is the camera and
        // each listed type, and not the sSameObject extras. Searches of this list by type or name
        // find only those, although Type values in sValues reach the extras through GetComponent.
        List<Component> components = new List<Component>();
        // Every scene has its camera.
        GameObject camera = new GameObject("Main Camera");
        // The tag lets code that asks the engine for the main camera find this one.
        camera.tag = "MainCamera";
        // Like every other object here, the camera stays inactive until the last pass, where it is
        // switched on first because it heads the objects list.
        camera.SetActive(false);
        // The Camera heads the components list, so Fill also walks its fields, and it comes first
        // in every search of that list.
        components.Add(camera.AddComponent<Camera>());
        objects.Add(camera);
        foreach (Type type in types)
        {
            // Counts the objects this type already has, by the names earlier iterations gave them.
            // For the third WorkShopProgress in the workshop list, WorkShopProgress and
            // WorkShopProgress#1 already exist, so copy is 2.
            int copy = objects.Count(o => o.name == type.Name || o.name.StartsWith(type.Name + "#"));
            // The first copy keeps the bare type name, so a plain "Type.mField" key in the other
            // tables reaches it; later copies get "#1", "#2" and so on.
            GameObject go = new GameObject(copy == 0 ? type.Name : type.Name + "#" + copy);
            // Deactivating before AddComponent keeps Awake and OnEnable from running on an
            // unfilled component; they run only when the final pass activates the object.
            go.SetActive(false);
            // This is the component the tables refer to by type, and the only one from this object
            // that enters the components list.
            components.Add(go.AddComponent(type));
            Type[] same;
            // Extras such as a Button, CanvasGroup or RectTransform go on the same object, where
            // the component's own GetComponent calls can find them.
            if (sSameObject.TryGetValue(type, out same))
            {
                foreach (Type other in same)
                {
                    // Extras are added after the main component and are not listed in components,
                    // so only GetComponent on the object finds them.
                    go.AddComponent(other);
                }
            }
            objects.Add(go);
        }
        // Parents from sParents are set before anything is filled, so blank objects made later
        // under a component already sit inside the right hierarchy.
        foreach (Component component in components)
        {
            Type parent;
            if (sParents.TryGetValue(component.GetType(), out parent))
            {
                // The parent is the first component of exactly that type. First throws if the
                // scene lacks it, so a child type must be listed only in scenes that also list its
                // parent. Passing false keeps local position, rotation and scale rather than the
                // world pose.
                component.transform.SetParent(components.First(c => c.GetType() == parent).transform, false);
            }
        }
        // Prefab children are added before Fill, so they already exist and carry their listeners
        // when fields are filled.
        foreach (Component component in components)
        {
            string[] paths;
            if (sPrefabObjects.TryGetValue(component.GetType(), out paths))
            {
                foreach (string path in paths)
                {
                    // A path such as "Chests:ChestStandart" splits into the resource path "Chests"
                    // and the object's path inside that prefab, "ChestStandart".
                    string[] parts = path.Split(':');
                    // Loads the prefab, finds the named object below its root and clones only that
                    // object under the component. Find follows '/'-separated paths, and a prefab
                    // or object that is not found ends in a null reference here.
                    GameObject instance = UnityEngine.Object.Instantiate(Resources.Load<GameObject>(parts[0]).transform.Find(parts[1]).gameObject, component.transform);
                    // Keeps only the last path segment and drops the clone suffix, so "A/B" names
                    // the instance "B"; with no '/', LastIndexOf returns -1 and the whole name is
                    // kept.
                    instance.name = parts[1].Substring(parts[1].LastIndexOf('/') + 1);
                    // The true argument includes inactive children, so buttons inside closed parts
                    // of the prefab are wired too.
                    foreach (Component own in instance.GetComponentsInChildren<Component>(true))
                    {
                        Action<Component> listener;
                        // Matches the component's exact type, not its base types.
                        if (sOnClick.TryGetValue(own.GetType(), out listener))
                        {
                            // Each matching object gets a new Button whose listener passes this
                            // very component. C# gives the foreach variable a fresh copy per
                            // iteration, so each listener keeps its own component.
                            own.gameObject.AddComponent<Button>().onClick.AddListener(() => listener(own));
                        }
                    }
                }
            }
        }
        // Fill runs only after all objects, parents and prefab children exist, because a field may
        // point at any of them.
        foreach (Component component in components)
        {
            Fill(component, components);
        }
        // Listeners go on after Fill, because the Dropdown or Toggle is read from the field that
        // Fill set.
        foreach (Component component in components)
        {
            // Selects the handlers whose key begins with this component's type name and a dot, so
            // "SettingsSceneController.mFogEnabled" applies only to the SettingsSceneController.
            foreach (KeyValuePair<string, Action<Component>> handler in sOnValueChanged.Where(h => h.Key.StartsWith(component.GetType().Name + ".")))
            {
                // Only non-public instance fields are looked up, so each key in sOnValueChanged
                // must name a private or protected field declared on that type.
                object control = component.GetType().GetField(handler.Key.Split('.')[1], BindingFlags.Instance | BindingFlags.NonPublic).GetValue(component);
                // Anything that is not a Dropdown is cast to Toggle, so each listed field must
                // hold one of the two. Either listener drops the new value and calls the handler,
                // which reads the control itself.
                if (control is Dropdown)
                {
                    ((Dropdown)control).onValueChanged.AddListener(value => handler.Value(component));
                }
                else
                {
                    ((Toggle)control).onValueChanged.AddListener(value => handler.Value(component));
                }
            }
        }
        // Moving objects under panels held in fields waits until after Fill, because the target
        // transform comes from a field that Fill set; for example, each
        // MarketDollarsPackageController goes under the object in MarketTabs.mDollarsPage.
        foreach (Component component in components)
        {
            string page;
            if (sFieldParents.TryGetValue(component.GetType(), out page))
            {
                string[] parts = page.Split('.');
                // The owner is the first component whose type name matches the key's first part,
                // so only one owner per type is used.
                Component owner = components.First(c => c.GetType().Name == parts[0]);
                // Passing false keeps local values; from now on the object shows only while that
                // page or panel is active.
                component.transform.SetParent(FieldTransform(owner, owner.GetType(), parts[1]), false);
            }
        }
        // Activation comes last and follows build order, so Awake and OnEnable see objects that
        // are already filled and parented.
        foreach (GameObject go in objects)
        {
            // An object stays off if any of its components is in sStartInactive. For example, the
            // ChestsPage object stays off, and so does everything moved under it, such as the
            // chest windows placed there through MarketTabs.mChestsPage.
            go.SetActive(!go.GetComponents<Component>().Any(c => sStartInactive.Contains(c.GetType())));
        }
    }

    /// <summary>The transform of the object that a field of the owner holds (a GameObject or a component).</summary>
    private static Transform FieldTransform(Component owner, Type type, string fieldName)
    {
        // Looks up the field with any visibility on the given type. Fill passes the declaring
        // type, because a private field of a base type is not found through the derived type.
        object value = type.GetField(fieldName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(owner);
        // The field must already hold an object. A GameObject gives its own transform, anything
        // else is cast to Component, and null throws, which is why callers use this only after the
        // panel field is filled.
        return value is GameObject ? ((GameObject)value).transform : ((Component)value).transform;
    }

    /// <summary>
    /// Sets each serialized field of one component the way a scene file would, from the shared
    /// tables. For each field it uses, in order: an sValues entry converted to the field's kind,
    /// else a live value already present, else whatever Make returns. scene is the components list
    /// that Build made.
    /// </summary>
    private static void Fill(Component component, List<Component> scene)
    {
        // Walks from the component's own type up through its base types and stops before
        // MonoBehaviour; a component such as the Camera that does not derive from it is walked to
        // the root. DeclaredOnly means each field is visited once, at the level that declares it,
        // and table keys use that level's type name.
        for (Type t = component.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
        {
            // A field that goes under a panel is filled after the panel, wherever the code declares it.
            foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                .OrderBy(f => sUnder.ContainsKey(t.Name + "." + f.Name)))
            {
                // Follows what the engine serializes, namely public fields and non-public ones
                // marked SerializeField; the component's own code is left to set all other fields.
                if (!field.IsPublic && field.GetCustomAttribute<SerializeField>() == null)
                {
                    continue;
                }
                // New blank objects for this field go under the component's own object unless
                // sUnder names a panel.
                Transform owner = component.transform;
                string panel;
                // panel stays null when the field has no sUnder entry, and the string branch below
                // uses that to decide whether to move a named object.
                if (sUnder.TryGetValue(t.Name + "." + field.Name, out panel))
                {
                    // The panel field is already filled because fields without an sUnder entry are
                    // ordered first; for example, MainMenuCurrency.mDollarsText gets its blank
                    // object under the object held in mDollars.
                    owner = FieldTransform(component, t, panel);
                }
                object value;
                // The object-specific key wins: WorkShopWeaponButton#1 reads
                // "WorkShopWeaponButton#1.mWeapon" (Torpedo), while the first copy and any copy
                // without its own key fall back to a plain "WorkShopWeaponButton.mWeapon" key if
                // one exists. The fallback uses the declaring type's name, so it also matches
                // fields inherited from a base type.
                if (sValues.TryGetValue(component.name + "." + field.Name, out value) || sValues.TryGetValue(t.Name + "." + field.Name, out value))
                {
                    // The value is converted below according to its own type and the field's type;
                    // a value that fits none of these cases, such as an enum or an int, is set as
                    // it is.
                    string[] names = value as string[];
                    // A string[] given to a generic field whose first type argument is a component
                    // becomes a new list of the field's type holding scene components found by
                    // name. For example, "PremiumShopUiOffer#1" gives PremiumShopShipSale the
                    // second PremiumShopUiOffer.
                    if (names != null && field.FieldType.IsGenericType && typeof(Component).IsAssignableFrom(field.FieldType.GetGenericArguments()[0]))
                    {
                        IList list = (IList)Activator.CreateInstance(field.FieldType);
                        foreach (string objectName in names)
                        {
                            // Name and type must both match, and First throws if no component
                            // does.
                            list.Add(scene.First(c => c.name == objectName && field.FieldType.GetGenericArguments()[0].IsInstanceOfType(c)));
                        }
                        value = list;
                    }
                    // A string[] given to an array of engine objects becomes an array loaded from
                    // those resource paths, e.g. a one-element array loaded from
                    // "FX/ProjectileHit". A string[] field keeps the strings, since string is not
                    // an engine object.
                    if (names != null && field.FieldType.IsArray && typeof(UnityEngine.Object).IsAssignableFrom(field.FieldType.GetElementType()))
                    {
                        Array assets = Array.CreateInstance(field.FieldType.GetElementType(), names.Length);
                        for (int i = 0; i < names.Length; i++)
                        {
                            // Each element is loaded as the array's element type; a path that
                            // loads nothing leaves null in its slot.
                            assets.SetValue(Resources.Load(names[i], field.FieldType.GetElementType()), i);
                        }
                        value = assets;
                    }
                    // A string for a component: the scene's object of that name (under its panel, if it has one).
                    string sceneName = value as string;
                    // Only a component field turns the string into a scene object; a string field
                    // keeps the text.
                    if (sceneName != null && typeof(Component).IsAssignableFrom(field.FieldType))
                    {
                        // Name and type must both match, so "WorkShopProgress#2" finds the third
                        // WorkShopProgress and nothing else; First throws if it is absent.
                        Component named = scene.First(c => c.name == sceneName && field.FieldType.IsInstanceOfType(c));
                        if (panel != null)
                        {
                            // With an sUnder entry the named object is moved under the panel; for
                            // example, WorkShopProgresses.mProgress3 moves WorkShopProgress#2
                            // under mRightProgresses.
                            named.transform.SetParent(owner, false);
                        }
                        value = named;
                    }
                    Type sceneType = value as Type;
                    // A Type stays as it is only for a field of type Type; otherwise it names a
                    // component to look for on the scene's objects.
                    if (sceneType != null && field.FieldType != typeof(Type))
                    {
                        // Checks every built object in build order and takes the first that
                        // carries a component of that type, including the extras from sSameObject;
                        // First throws if none does.
                        Component own = scene.Select(c => c.GetComponent(sceneType)).First(c => c != null);
                        // The field then gets that object, or that object's component of the
                        // field's own type, which can differ from the searched type. A CanvasGroup
                        // field given typeof(GamePlayShellsChangerController) would get the
                        // CanvasGroup that sSameObject puts on that controller's object.
                        value = field.FieldType == typeof(GameObject) ? (object)own.gameObject : own.GetComponent(field.FieldType);
                    }
                    field.SetValue(component, value);
                    // A table value always overrides, so this field skips the current-value check
                    // and Make.
                    continue;
                }
                object current = field.GetValue(component);
                // A field that already holds something is kept. Any non-null plain value counts as
                // set, including every boxed value type such as an int or an enum, while a Unity
                // object that compares false (destroyed or missing) counts as empty. So value-type
                // fields without a table entry keep their defaults.
                if (current != null && !(current is UnityEngine.Object && !(UnityEngine.Object)current))
                {
                    continue;
                }
                // Make learns from sPrefabInstances, keyed by the declaring type, whether the
                // field should hold a copy of a prefab rather than the asset itself.
                value = Make(field.FieldType, field.Name, scene, owner, sPrefabInstances.Contains(t.Name + "." + field.Name));
                // Make returns null for plain reference types and when a load finds nothing; the
                // field then keeps its current value.
                if (value != null)
                {
                    field.SetValue(component, value);
                }
                int children;
                // Only a Component value gets children. For example, MainMenuShipInfo.mShipStars
                // with count 5 gets objects ShipStars0 to ShipStars4, each with an Image, under
                // the object that the field holds.
                if (value is Component && sChildren.TryGetValue(t.Name + "." + field.Name, out children))
                {
                    for (int i = 0; i < children; i++)
                    {
                        // The name drops the field's first character and appends the index.
                        GameObject child = new GameObject(field.Name.Substring(1) + i);
                        child.AddComponent<Image>();
                        child.transform.SetParent(((Component)value).transform, false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Produces a default for a field that has no table value, from the field's type and name;
    /// owner is where new objects go, and instance asks for a copy of a prefab rather than the
    /// asset. The order of the checks decides the outcome: collections first, then non-engine
    /// types, then a prefab named after the field, then a scene component or blank object, then a
    /// placeholder resource.
    /// </summary>
    private static object Make(Type type, string fieldName, List<Component> scene, Transform owner, bool instance)
    {
        // Drops the m prefix only when an uppercase letter follows: "mShipStars" gives
        // "ShipStars", while "mode" and "m" stay as they are. The result names both the resource
        // to look for and any new object.
        string name = fieldName.StartsWith("m") && fieldName.Length > 1 && char.IsUpper(fieldName[1]) ? fieldName.Substring(1) : fieldName;
        if (type.IsArray)
        {
            // An array is always empty, so code that reads its elements needs an sValues entry for
            // it.
            return Array.CreateInstance(type.GetElementType(), 0);
        }
        if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
        {
            // A List<T> gets a new empty list; other generic types fall through to the checks
            // below.
            return Activator.CreateInstance(type);
        }
        if (!typeof(UnityEngine.Object).IsAssignableFrom(type))
        {
            // Strings and other non-engine types get null, so Fill leaves the field alone.
            return null;
        }
        // A prefab that the field names, as the scene would reference it (or hold an instance of it).
        if (System.IO.File.Exists(System.IO.Path.Combine(Resources.Root, "Prefabs", name + ".prefab.json")))
        {
            // A prefab file under the resources root's Prefabs folder named after the field takes
            // priority over any scene component, and is loaded as the field's type.
            UnityEngine.Object prefab = Resources.Load("Prefabs/" + name, type);
            if (instance)
            {
                // For a field listed in sPrefabInstances the prefab is cloned under the owner, so
                // the owner holds its own copy to work from.
                prefab = UnityEngine.Object.Instantiate(prefab, owner);
                // Renaming to the bare name drops the suffix that the clone would carry.
                prefab.name = name;
            }
            return prefab;
        }
        if (typeof(Component).IsAssignableFrom(type))
        {
            // Reuses the first scene component assignable to the field's type, in build order, so
            // a field of a shared base type gets the earliest such component.
            Component own = scene.FirstOrDefault(c => type.IsAssignableFrom(c.GetType()));
            if (own != null)
            {
                return own;
            }
            GameObject go = new GameObject(name);
            // An engine type such as an Image is active at once while a game type stays off;
            // either way it shows only after its owner's object is activated.
            bool engineType = type.Assembly == typeof(GameObject).Assembly;
            // A game component that the scene does not build stays inactive, so its Awake does not run unfilled.
            go.SetActive(engineType);
            // Parenting under owner puts fields that have an sUnder entry inside their panel, so
            // they hide with it.
            go.transform.SetParent(owner, false);
            if (type == typeof(Transform))
            {
                // Every GameObject already has a Transform, so it is returned instead of added.
                return go.transform;
            }
            if (type == typeof(RectTransform))
            {
                // Adding a RectTransform turns the object's Transform into a RectTransform, which
                // is returned.
                return go.AddComponent<RectTransform>();
            }
            return go.AddComponent(type);
        }
        if (type == typeof(GameObject))
        {
            // A GameObject field gets a new active object under the owner, named after the field.
            GameObject go = new GameObject(name);
            go.transform.SetParent(owner, false);
            return go;
        }
        // Any other engine object, such as a sprite or material, is loaded from Placeholders by
        // the field's bare name; when nothing loads, this returns null and the field stays empty.
        return Resources.Load("Placeholders/" + name, type);
    }
}
