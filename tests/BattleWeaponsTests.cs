using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

/// <summary>
/// The jobs of the battle's controls: steering, camera, weapons, shells, torpedoes, planes, items,
/// chat and scoreboard, in an offline battle reached as a player reaches it (menu, waiting room, bots).
/// </summary>
public class BattleWeaponsTests : GameTest
{
    /// <summary>Starts the game, picks the ship, presses Battle and runs until the player's ship fights.</summary>
    private Ship EnterBattle(string shipName = null)
    {
        StartToMainMenu();
        ClosePopups();
        if (shipName != null)
        {
            GameData.Instance.GetShells().EarnShells(shipName, ShellType.ArmorPiercing, 500);
            GameData.Instance.GetShells().EarnShells(shipName, ShellType.HiExplosive, 500);
            PlayerShipsState.Instance.SetPurchased(shipName, true);
            PlayerShipsState.Instance.SetCurrentInUseShip(shipName);
        }
        Run("click MainMenuSceneController.OnBattleTriggered");
        RunUntil(() => Scene == "GAME_PLAY_SCENE" && GamePlaySceneController.Instance != null
            && GamePlaySceneController.Instance.GetGamePlayState() == GamePlayState.Fighting, 6000);
        // The camera's intro ends and it orbits.
        RunUntil(() => GamePlayCameraLook.Instance.GetState() == CameraState.ORBITING, 60);
        return GamePlayShipsManager.Instance.GetPlayerShip();
    }

    private static List<TurretInstance> MainGuns(Ship ship)
    {
        ShipData data = ship.GetShipData();
        List<TurretInstance> turrets = new List<TurretInstance>();
        for (int i = 0; i < data.WeaponClassOptionsCount(ShipWeaponType.MainGun); i++)
        {
            ShipWeaponClassOptions options = data.GetWeaponClassOptions(ShipWeaponType.MainGun, i);
            for (int j = 0; j < options.SpotsCount(); j++)
            {
                turrets.Add((TurretInstance)options.GetSpot(j).GetCurretWeapon());
            }
        }
        return turrets;
    }

    private static int ReadyGuns(Ship ship)
    {
        return MainGuns(ship).Count(t => t.CanShotNow());
    }

    private static T Field<T>(object target, string name)
    {
        return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
    }

    /// <summary>An enemy with main guns.</summary>
    private static Ship Enemy()
    {
        return UnityEngine.Object.FindObjectsOfType<Ship>().First(s => s.GetShipGamePlayData().GetTeam() == ShipTeam.EnemyTeam
            && s.GetShipData().GetShipType() != ShipType.AircraftCarrier);
    }

    // W steps the speed up (one step per press, and not twice within the change time), S steps it down,
    // A/D buttons turn the ship while held; the ship moves and turns.
    [Fact]
    public void KeysAndButtonsSetSpeedAndTurn()
    {
        Ship ship = EnterBattle();
        Vector3 start = ship.transform.position;
        Engine.PressKey(KeyCode.W);
        Program.Frames(1);
        Engine.PressKey(KeyCode.W);
        Program.Frames(1);
        Assert.Equal(1, ship.GetSpeedPosition());
        Program.Frames(10);
        Run("key W", "frames 10", "key W", "frames 10", "key W", "frames 10");
        Assert.Equal(3, ship.GetSpeedPosition());
        Run("key S", "frames 1");
        Assert.Equal(2, ship.GetSpeedPosition());
        float heading = ship.transform.eulerAngles.y;
        Run("click GamePlayMovementController.OnTurnRightDown", "frames 150");
        Assert.Equal(-1, ship.GetTurnDirection());
        Run("click GamePlayMovementController.OnTurnRightUp", "frames 1");
        Assert.Equal(0, ship.GetTurnDirection());
        Assert.True(Vector3.Distance(start, ship.transform.position) > 20, "the ship did not move");
        Assert.True(Mathf.Abs(Mathf.DeltaAngle(heading, ship.transform.eulerAngles.y)) > 2, "the ship did not turn");
    }

    // Zoom buttons step the orbit zoom; a swipe turns the camera and so the guns' aiming point.
    [Fact]
    public void ZoomAndSwipeMoveTheCameraAndTheAim()
    {
        EnterBattle();
        GamePlayCameraLook look = Find<GamePlayCameraLook>();
        CameraZoom zoom = look.GetZoom();
        Run("click GamePlayCameraLook.ZoomIn", "click GamePlayCameraLook.ZoomIn", "frames 30");
        Assert.Equal(zoom + 1, look.GetZoom());
        Run("click GamePlayCameraLook.ZoomOut", "frames 30");
        Assert.Equal(zoom, look.GetZoom());

        Vector3 aim = GamePlayArmedShipAiming.Instance.GetLastMainGunsAimingPoint();
        look.OnSwiped(new Vector2(Screen.width * 0.5f, 0));
        Program.Frames(60);
        Assert.True(Vector3.Distance(aim, GamePlayArmedShipAiming.Instance.GetLastMainGunsAimingPoint()) > 100);
    }

    // Swiped onto an enemy, the camera puts the main guns' aim on it, and the shells fired through their button hit.
    [Fact]
    public void SwipingOntoAnEnemyMakesTheMainGunsHitIt()
    {
        Ship ship = EnterBattle();
        Ship enemy = UnityEngine.Object.FindObjectsOfType<Ship>().Where(s => s.GetShipGamePlayData().GetTeam() == ShipTeam.EnemyTeam
            && s.GetShipData().GetShipType() == ShipType.Battleship).OrderBy(s => Vector3.Distance(s.transform.position, ship.transform.position)).First();
        int hp = enemy.GetCurrentHP();
        for (int i = 0; i < 30 && enemy.GetCurrentHP() == hp; i++)
        {
            // Where the enemy will be when the shells land (they cross the water at about 780 m/s), and the aim now.
            Vector3 last = enemy.transform.position;
            Program.Frames(1);
            Vector3 to = enemy.transform.position - ship.transform.position;
            to += (enemy.transform.position - last) / Engine.FrameTime * (to.magnitude / 780f);
            Vector3 aim = GamePlayArmedShipAiming.Instance.GetLastMainGunsAimingPoint() - ship.transform.position;
            // OnSwiped turns the look 150 degrees a screen width and 100 a screen height; the look's pitch aims where it
            // meets the water as seen from 300 m above the ship.
            float x = Mathf.DeltaAngle(Mathf.Atan2(aim.x, aim.z) * Mathf.Rad2Deg, Mathf.Atan2(to.x, to.z) * Mathf.Rad2Deg) * Screen.width / 150f;
            float y = (Mathf.Atan2(300f, new Vector2(aim.x, aim.z).magnitude) - Mathf.Atan2(300f, new Vector2(to.x, to.z).magnitude))
                * Mathf.Rad2Deg * Screen.height / 100f;
            Run(string.Format(CultureInfo.InvariantCulture, "click GamePlayCameraLook.OnSwiped {0},{1}", x, y), "frames 30",
                "click GamePlayArmedShipWeaponsControllerMainGunsState.OnTriggered");
        }
        Assert.True(enemy.GetCurrentHP() < hp);
    }

    // The side buttons swap their weapon into the centre, and only the centre weapon's controls are shown.
    [Fact]
    public void SideButtonsSwapTheActiveWeapon()
    {
        EnterBattle();
        GamePlayArmedShipWeaponsController weapons = GamePlayArmedShipWeaponsController.Instance;
        Assert.Equal(GamePlayArmedShipActiveWeapon.MainGuns, weapons.GetActiveWeapon());
        Run("click GamePlayArmedShipWeaponsController.OnTopLeftButtonTriggered", "frames 1");
        Assert.Equal(GamePlayArmedShipActiveWeapon.Torpedoes, weapons.GetActiveWeapon());
        Assert.True(Find<GamePlayArmedShipWeaponsControllerTorpedoesState>().gameObject.activeSelf);
        Assert.Null(Find<GamePlayArmedShipWeaponsControllerMainGunsState>());
        Run("click GamePlayArmedShipWeaponsController.OnBottomLeftButtonTriggered", "frames 1");
        Assert.Equal(GamePlayArmedShipActiveWeapon.Interceptors, weapons.GetActiveWeapon());
        Run("click GamePlayArmedShipWeaponsController.OnTopLeftButtonTriggered", "frames 1");
        Assert.Equal(GamePlayArmedShipActiveWeapon.MainGuns, weapons.GetActiveWeapon());
        Assert.NotNull(Find<GamePlayArmedShipWeaponsControllerMainGunsState>());
    }

    // The fire button shoots the first ready turret: its shells leave the battle count and the saved count,
    // the shots are counted, and the shells that land on an enemy damage it through its own hit rules.
    [Fact]
    public void FireShootsOneReadyTurretWhoseShellsHitAndDamage()
    {
        Ship ship = EnterBattle();
        RunUntil(() => ReadyGuns(ship) > 0, 600);
        ShipShellsManager shells = ship.GetShipShellsManager();
        ShellType type = shells.ActiveShellType();
        int inBattle = shells.GetActiveShellsCount();
        int saved = GameData.Instance.GetShells().ShellsCount(Ships.sDefaultShip, type);
        int ready = ReadyGuns(ship);
        Ship enemy = Enemy();
        int hp = enemy.GetCurrentHP();

        Run("click GamePlayArmedShipWeaponsControllerMainGunsState.OnTriggered");

        int ends = MainGuns(ship).First(t => !t.IsReloaded()).EndsCount();
        Assert.Equal(ready - 1, ReadyGuns(ship));
        Assert.Equal(inBattle - ends, shells.GetActiveShellsCount());
        Assert.Equal(saved - ends, GameData.Instance.GetShells().ShellsCount(Ships.sDefaultShip, type));
        StatisticsMainGuns statistics = GamePlayStatistics.Instance.GetStatisticsMainGuns();
        Assert.Equal(ends, (int)statistics.mShots);
        // The enemy sails into the point the guns aimed at, and the shells fall on it.
        Vector3 aim = GamePlayArmedShipAiming.Instance.GetLastMainGunsAimingPoint();
        for (int i = 0; i < 300; i++)
        {
            enemy.transform.position = new Vector3(aim.x, enemy.transform.position.y, aim.z);
            Engine.Frame();
        }
        Assert.True(statistics.mHits > 0);
        Assert.True(statistics.mDamage > 0);
        Assert.True(hp - enemy.GetCurrentHP() >= statistics.mDamage);
        Assert.Empty(Engine.Exceptions);
    }

    // A fired turret is back only after its reload time; with no shells of the type left, no turret reloads and
    // the fire button does nothing.
    [Fact]
    public void MainGunsReloadInTheirTimeAndStopWithoutShells()
    {
        Ship ship = EnterBattle();
        RunUntil(() => ReadyGuns(ship) > 0, 600);
        Run("click GamePlayArmedShipWeaponsControllerMainGunsState.OnTriggered");
        TurretInstance fired = MainGuns(ship).First(t => !t.IsReloaded());
        float reload = fired.GetReloadTime();
        Assert.True(reload > 1);
        Program.Frames((int)((reload - 0.5f) / Engine.FrameTime));
        Assert.False(fired.IsReloaded());
        Program.Frames((int)(1f / Engine.FrameTime));
        Assert.True(fired.IsReloaded());

        ShipShellsManager shells = ship.GetShipShellsManager();
        shells.SpendActiveShells(shells.GetActiveShellsCount());
        int saved = GameData.Instance.GetShells().ShellsCount(Ships.sDefaultShip, shells.ActiveShellType());
        Run("click GamePlayArmedShipWeaponsControllerMainGunsState.OnTriggered", "frames 2");
        Assert.Equal(0, shells.GetActiveShellsCount());
        Assert.Equal(saved, GameData.Instance.GetShells().ShellsCount(Ships.sDefaultShip, shells.ActiveShellType()));
        Assert.False(Field<UnityEngine.UI.Button>(Find<GamePlayArmedShipWeaponsControllerMainGunsState>(), "mCenterButton").interactable);
    }

    // The HE button makes HE the active type, saved for the ship; the turrets start their reload again.
    [Fact]
    public void ShellButtonSwitchesTypeSavesItAndReloads()
    {
        Ship ship = EnterBattle();
        RunUntil(() => ReadyGuns(ship) > 0, 600);
        Assert.Equal(ShellType.ArmorPiercing, ship.GetShipShellsManager().ActiveShellType());
        Run("click GamePlayShellsChangerButton#1.OnTriggered", "frames 1");
        Assert.Equal(ShellType.HiExplosive, ship.GetShipShellsManager().ActiveShellType());
        Assert.Equal(ShellType.HiExplosive, GameData.Instance.GetShells().ActiveShellType(Ships.sDefaultShip));
        Assert.Equal(0, ReadyGuns(ship));
        Assert.All(MainGuns(ship), t => Assert.False(t.IsReloaded()));
    }

    // Shell types against ship classes: AP does full damage to a battleship and HE 80 %; against a destroyer
    // HE does full damage and AP 80 %.
    [Fact]
    public void ShellTypesDamageShipClassesDifferently()
    {
        Ship ship = EnterBattle();
        Ship[] enemies = UnityEngine.Object.FindObjectsOfType<Ship>().Where(s => s.GetShipGamePlayData().GetTeam() == ShipTeam.EnemyTeam).ToArray();
        Ship battleship = enemies.First(s => s.GetShipData().GetShipType() == ShipType.Battleship);
        Func<Ship, ShellType, int> hit = (target, type) =>
        {
            int before = target.GetCurrentHP();
            target.OnProjectileHit(ship, type, 1f, ShipWeaponType.MainGun, 0, 0, false, target.transform.position);
            return before - target.GetCurrentHP();
        };
        int ap = hit(battleship, ShellType.ArmorPiercing);
        int he = hit(battleship, ShellType.HiExplosive);
        Assert.True(ap > 0);
        Assert.Equal((int)(ap * 0.8f), he);
        Ship destroyer = enemies.FirstOrDefault(s => s.GetShipData().GetShipType() == ShipType.Destroyer);
        if (destroyer != null)
        {
            Assert.Equal((int)(hit(destroyer, ShellType.HiExplosive) * 0.8f), hit(destroyer, ShellType.ArmorPiercing));
        }
        // A friend is not damaged.
        Ship friend = UnityEngine.Object.FindObjectsOfType<Ship>().First(s => s != ship && s.GetShipGamePlayData().GetTeam() == ShipTeam.PlayerTeam);
        Assert.Equal(0, hit(friend, ShellType.HiExplosive));
    }

    /// <summary>Swipes the camera round until it looks over the ship's right beam.</summary>
    private static void LookToTheBeam(Ship ship)
    {
        RunUntil(() =>
        {
            float look = MyMath.GetLookAngle(ship.transform.eulerAngles.y, GamePlayArmedShipTorpedoesAiming.Instance.GetCurrentAngle());
            if (look > 80 && look < 100)
            {
                return true;
            }
            GamePlayCameraLook.Instance.OnSwiped(new Vector2(Screen.width * 0.02f, 0));
            return false;
        }, 600);
    }

    private static List<TorpedoInstance> Launchers(Ship ship)
    {
        ShipData data = ship.GetShipData();
        List<TorpedoInstance> launchers = new List<TorpedoInstance>();
        for (int i = 0; i < data.WeaponClassOptionsCount(ShipWeaponType.Torpedo); i++)
        {
            ShipWeaponClassOptions options = data.GetWeaponClassOptions(ShipWeaponType.Torpedo, i);
            for (int j = 0; j < options.SpotsCount(); j++)
            {
                launchers.Add((TorpedoInstance)options.GetSpot(j).GetCurretWeapon());
            }
        }
        return launchers;
    }

    /// <summary>The angles of the ship's torpedoes still in the air (launched, not yet in the water).</summary>
    private static float[] TubeAngles(Ship ship)
    {
        return UnityEngine.Object.FindObjectsOfType<TorpedoTubeInstance>().Where(t => t.mOwnerShip == ship).Select(t => t.mAngle).OrderBy(a => a).ToArray();
    }

    // With torpedoes in the centre and the camera on the beam, the button launches one volley from that
    // side; the tubes sink and run as torpedoes. The spread button saves the narrow spread for the ship.
    [Fact]
    public void TorpedoButtonLaunchesAVolleyAndTheSpreadIsSaved()
    {
        Ship ship = EnterBattle("Fletcher");
        Run("click GamePlayArmedShipWeaponsController.OnTopLeftButtonTriggered");
        LookToTheBeam(ship);
        RunUntil(() => Launchers(ship).Any(l => l.IsReloaded()), 2400);
        int rounds = Launchers(ship).Sum(l => l.RoundsLeft());

        Run("click GamePlayArmedShipWeaponsControllerTorpedoesState.OnTriggered", "frames 1");

        Assert.Equal(rounds - 1, Launchers(ship).Sum(l => l.RoundsLeft()));
        int tubes = TubeAngles(ship).Length;
        Assert.True(tubes > 1);
        Assert.Equal(tubes, (int)GamePlayStatistics.Instance.GetStatisticsTorpedoes().mLaunched);
        Program.Frames(300);
        Assert.Empty(TubeAngles(ship));
        Assert.Empty(Engine.Exceptions);

        Assert.Equal(TorpedoSpreadType.Wide, ship.GetShipTorpedoesManager().ActiveSpreadType());
        Run("click GamePlayTorpedoSpreadChangerButton#1.OnTriggered");
        Assert.Equal(TorpedoSpreadType.Narrow, ship.GetShipTorpedoesManager().ActiveSpreadType());
        Assert.Equal(TorpedoSpreadType.Narrow, GameData.Instance.GetTorpedoes().ActiveSpreadType("Fletcher"));
    }

    // Looking ahead (off the beams) launches nothing; on the beam the volley fans over 20 degrees when wide and
    // 6 when narrow, around the camera's direction.
    [Fact]
    public void TorpedoSpreadReloadAndFiringArc()
    {
        Ship ship = EnterBattle("Fletcher");
        Run("click GamePlayArmedShipWeaponsController.OnTopLeftButtonTriggered");
        int rounds = Launchers(ship).Sum(l => l.RoundsLeft());
        RunUntil(() => Launchers(ship).All(l => l.IsReloaded()), 2400);
        Run("click GamePlayArmedShipWeaponsControllerTorpedoesState.OnTriggered", "frames 1");
        Assert.Equal(rounds, Launchers(ship).Sum(l => l.RoundsLeft()));

        LookToTheBeam(ship);
        float look = GamePlayArmedShipTorpedoesAiming.Instance.GetCurrentAngle();
        Run("click GamePlayArmedShipWeaponsControllerTorpedoesState.OnTriggered");
        float[] wide = TubeAngles(ship);
        Assert.Equal(20f, wide.Last() - wide.First(), 3);
        Assert.Equal(look, (wide.Last() + wide.First()) / 2, 3);
        Program.Frames(200);

        Run("click GamePlayTorpedoSpreadChangerButton#1.OnTriggered");
        RunUntil(() => Launchers(ship).Any(l => l.CanThrowNow(GamePlayArmedShipTorpedoesAiming.Instance.GetCurrentAngle())), 2400);
        Run("click GamePlayArmedShipWeaponsControllerTorpedoesState.OnTriggered");
        float[] narrow = TubeAngles(ship);
        Assert.Equal(6f, narrow.Last() - narrow.First(), 3);
    }

    // With interceptors in the centre the button launches one; it takes off and flies.
    [Fact]
    public void InterceptorButtonLaunchesAFighter()
    {
        Ship ship = EnterBattle("Iowa");
        InterceptorWarplanesManager planes = ship.GetInterceptorWarplanesManager();
        Run("click GamePlayArmedShipWeaponsController.OnBottomLeftButtonTriggered");
        RunUntil(() => planes.GetInterceptorsReady() > 0, 1800);
        int ready = planes.GetInterceptorsReady();
        int left = planes.GetInterceptorsLeft();

        Run("click GamePlayArmedShipWeaponsControllerInterceptorsState.OnTriggered", "frames 60");

        Assert.Equal(ready - 1, planes.GetInterceptorsReady());
        Assert.Equal(1, planes.GetInAirCount());
        Assert.Equal(1, (int)GamePlayStatistics.Instance.GetStatisticsInterceptors().mLaunched);
        Assert.True(planes.GetInterceptorsLeft() <= left);
        Program.Frames(300);
        Assert.Empty(Engine.Exceptions);
    }

    // On a carrier, Torpedoes starts route placing; waypoints are placed up to three, and Finalize sends a
    // squadron along the route; Cancel ends the placing.
    [Fact]
    public void CarrierStrikeFollowsThePlacedRoute()
    {
        Ship ship = EnterBattle("Enterprise");
        CarrierWarplanesManager planes = ship.GetCarrierWarplanesManager();
        Assert.Null(GamePlayArmedShipWeaponsController.Instance);
        RunUntil(() => planes.CanStartPlaneNow(), 1800);
        Run("click GamePlayAircraftCarrierShipWeaponsController.OnTorpedoesTriggered", "frames 30");
        Assert.True(GamePlayAircraftCarrierShipWeaponsController.Instance.IsPlacing());
        Assert.Equal(CameraState.CARRIER_ROUTE_PLACING, GamePlayCameraLook.Instance.GetState());
        GamePlayAircraftCarrierRoutes routes = Find<GamePlayAircraftCarrierRoutes>();
        int points = routes.GetCurrentRoute().PointsCount();
        for (int i = 0; i < 4; i++)
        {
            GamePlayCameraLook.Instance.OnSwiped(new Vector2(Screen.width * 0.1f, 0));
            Run("frames 10", "click GamePlayAircraftCarrierShipWeaponsController.OnSetWaypointTriggered", "frames 2");
        }
        Assert.Equal(points + GamePlayAircraftCarrierShipWeaponsController.sMaxWaypoints, routes.GetCurrentRoute().PointsCount());

        Run("click GamePlayAircraftCarrierShipWeaponsController.OnFinalizeTriggered", "frames 60");
        Assert.Equal(1, planes.GetInAirCount());
        Assert.True(GamePlayStatistics.Instance.GetStatisticsTorpedoBombers().mLaunched > 0);
        Run("click GamePlayAircraftCarrierShipWeaponsController.OnPlacingCancelTriggered", "frames 30");
        Assert.False(GamePlayAircraftCarrierShipWeaponsController.Instance.IsPlacing());
        Program.Frames(300);
        Assert.Empty(Engine.Exceptions);
    }

    // A speed boost spends one item (saved) and is active for its time; the repair kit is refused at
    // full health and spends one item when the ship is damaged, giving HP back over time.
    [Fact]
    public void ItemsSpendOneAndApplyTheirEffect()
    {
        Ship ship = EnterBattle();
        Items items = GameData.Instance.GetItems();
        int boosts = items.ItemsCount(ItemType.SpeedIncrease);
        int repairs = items.ItemsCount(ItemType.ShipRepair);
        Assert.True(boosts > 0 && repairs > 0);

        Run("click GamePlayItem#1.OnTriggered", "frames 2");
        Assert.Equal(boosts - 1, items.ItemsCount(ItemType.SpeedIncrease));
        Assert.True(GamePlayItemsManager.Instance.HasActiveItem(ship, ItemType.SpeedIncrease));
        Run("click GamePlayItem#1.OnTriggered");
        Assert.Equal(boosts - 1, items.ItemsCount(ItemType.SpeedIncrease));

        Run("click GamePlayItem.OnTriggered", "frames 2");
        Assert.Equal(repairs, items.ItemsCount(ItemType.ShipRepair));
        ship.OnProjectileHit(Enemy(), ShellType.ArmorPiercing, 1f, ShipWeaponType.MainGun, 0, 0, false, ship.transform.position);
        int hp = ship.GetCurrentHP();
        Assert.True(hp < ship.GetTotalHP());
        Run("click GamePlayItem.OnTriggered", "frames 150");
        Assert.Equal(repairs - 1, items.ItemsCount(ItemType.ShipRepair));
        Assert.True(ship.GetCurrentHP() > hp);
        Assert.Empty(Engine.Exceptions);
    }

    // The battle chat is for online battles: offline it removes itself, so there is nothing to press.
    [Fact]
    public void ChatIsGoneInAnOfflineBattle()
    {
        EnterBattle();
        Assert.Null(Find<GamePlayBattleChat>());
        Assert.Throws<InvalidOperationException>(() => Run("click GamePlayBattleChat.OnTriggerActivate"));
    }

    // Holding the top bar fades in the table of both teams (one row per ship, best first) and hides the
    // aim; releasing fades it out again.
    [Fact]
    public void HoldingTheTopBarShowsTheScoreboard()
    {
        EnterBattle();
        GamePlayMatchState state = Find<GamePlayMatchState>();
        CanvasGroup table = Field<CanvasGroup>(state, "mContentCanvasGroup");
        Transform mine = Field<Transform>(state, "mPlayerTeamTable");
        Run("click GamePlayGameInfo.OnPointerDown", "frames 30");
        Assert.Equal(1f, table.alpha);
        Assert.Equal(GamePlayShipsManager.Instance.PlayerTeamShipsCount(), mine.childCount);
        Assert.Equal(GamePlayShipsManager.Instance.EnemyTeamShipsCount(), Field<Transform>(state, "mEnemyTeamTable").childCount);
        Ship best = mine.GetChild(0).GetComponent<GamePlayMatchStateTableEntry>().GetShip();
        Assert.Contains("PlayerTeamBestPlayer: " + best.GetShipGamePlayData().GetPlayerName(), Run("texts"));
        Assert.True(SavedData.Instance.GetBool(SaveKeys.GetGamePlayGameInfoGlowingDisabled(), false));
        Run("click GamePlayGameInfo.OnPointerUp", "frames 30");
        Assert.True(table.alpha < 0.01f);
        Assert.Equal(Vector3.zero, Field<RectTransform>(state, "mContent").localScale);
    }

    // The extinguisher is refused with no fire, and puts a fire out; the boost makes the ship faster for its time
    // only; an item owned no more is refused; and an item in use cannot be started again.
    [Fact]
    public void ConsumablesActOnlyWhenNeededAndOwned()
    {
        Ship ship = EnterBattle();
        Items items = GameData.Instance.GetItems();
        int extinguishers = items.ItemsCount(ItemType.Extinguisher);
        Run("click GamePlayItem#2.OnTriggered", "frames 2");
        Assert.Equal(extinguishers, items.ItemsCount(ItemType.Extinguisher));
        ship.AddInfluency(ShipInfluenceType.Fire, Enemy());
        Program.Frames(2);
        Assert.True(ship.GetInfluenceManger().HasActiveInfluence(ShipInfluenceType.Fire));
        Run("click GamePlayItem#2.OnTriggered", "frames 2");
        Assert.Equal(extinguishers - 1, items.ItemsCount(ItemType.Extinguisher));
        Assert.False(ship.GetInfluenceManger().HasActiveInfluence(ShipInfluenceType.Fire));

        // Owned no more (checked while the ship is afloat: the items hide when it sinks), then owned again.
        int boosts = items.ItemsCount(ItemType.SpeedIncrease);
        items.SpendItems(ItemType.SpeedIncrease, boosts);
        Run("click GamePlayItem#1.OnTriggered", "frames 2");
        Assert.Equal(0, items.ItemsCount(ItemType.SpeedIncrease));
        Assert.False(GamePlayItemsManager.Instance.HasActiveItem(ship, ItemType.SpeedIncrease));
        items.EarnItems(ItemType.SpeedIncrease, boosts);

        // Full speed ahead, then the boost: a quarter faster, for 120 s.
        Run("key W", "frames 10", "key W", "frames 10", "key W", "frames 600");
        float speed = ship.GetShipPhysics().GetCurrentSpeed().z;
        Run("click GamePlayItem#1.OnTriggered", "frames 600");
        Assert.Equal(speed * 1.25f, ship.GetShipPhysics().GetCurrentSpeed().z, 1);
        Program.Frames((int)(120f / Engine.FrameTime));
        Assert.False(GamePlayItemsManager.Instance.HasActiveItem(ship, ItemType.SpeedIncrease));
        Program.Frames(600);
        Assert.True(ship.GetShipPhysics().GetCurrentSpeed().z < speed + 0.1f);
    }
}
