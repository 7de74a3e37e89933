using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

/// <summary>
/// The jobs of the battle's controls (J5-J15): steering, camera, weapons, shells, torpedoes, planes, items,
/// chat and scoreboard, in an offline battle reached as a player reaches it (menu, waiting room, bots).
/// </summary>
public class BattleWeaponsTests : GameTest
{
    /// <summary>Starts the game, picks the ship, presses Battle and runs until the player's ship fights.</summary>
    private Ship EnterBattle(string shipName = null)
    {
        StartToMainMenu();
        while (PopupsManager.Instance.ActivePopups() > 0)
        {
            Run("key Escape", "frames 2");
        }
        if (shipName != null)
        {
            PlayerShipsState.Instance.SetPurchased(shipName, true);
            PlayerShipsState.Instance.SetCurrentInUseShip(shipName);
        }
        Run("click MainMenuSceneController.OnBattleTriggered");
        RunUntil(() => Scene == "GAME_PLAY_SCENE" && GamePlaySceneController.Instance != null
            && GamePlaySceneController.Instance.GetGamePlayState() == GamePlayState.Fighting, 6000);
        Program.Frames(2);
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

    // J8: the fire button shoots the first ready turret: its shells leave the battle count and the saved count,
    // the turret reloads and the shots are counted.
    [Fact]
    public void J8_FireShootsOneReadyTurretAndReloadsIt()
    {
        Ship ship = EnterBattle();
        Engine.Exceptions.Clear();
        RunUntil(() => ReadyGuns(ship) > 0, 600);
        ShipShellsManager shells = ship.GetShipShellsManager();
        ShellType type = shells.ActiveShellType();
        int inBattle = shells.GetActiveShellsCount();
        int saved = GameData.Instance.GetShells().ShellsCount(Ships.sDefaultShip, type);
        int ready = ReadyGuns(ship);

        Run("click GamePlayArmedShipWeaponsControllerMainGunsState.OnTriggered");

        TurretInstance fired = MainGuns(ship).First(t => !t.IsReloaded());
        int ends = fired.EndsCount();
        Assert.Equal(ready - 1, ReadyGuns(ship));
        Assert.Equal(inBattle - ends, shells.GetActiveShellsCount());
        Assert.Equal(saved - ends, GameData.Instance.GetShells().ShellsCount(Ships.sDefaultShip, type));
        Assert.Equal(ends, (int)GamePlayStatistics.Instance.GetStatisticsMainGuns().mShots);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void Explore()
    {
        Ship ship = EnterBattle();
        Console.WriteLine("exc " + string.Join("\n", Engine.Exceptions.Select(e => e.ToString().Split('\n')[0] + e.StackTrace.Split('\n')[0])));
        RunUntil(() => ReadyGuns(ship) > 0, 600);
        Vector3 aim = GamePlayArmedShipAiming.Instance.GetLastMainGunsAimingPoint();
        Console.WriteLine("ship " + ship.name + " at " + ship.transform.position + " aim " + aim + " ready " + ReadyGuns(ship) + " t=" + Time.time);
        foreach (Ship s in UnityEngine.Object.FindObjectsOfType<Ship>()) Console.WriteLine(s.name + " " + s.GetShipGamePlayData().GetTeam() + " " + s.transform.position + " hp " + s.GetCurrentHP() + "/" + s.GetTotalHP());
        Ship enemy = UnityEngine.Object.FindObjectsOfType<Ship>().First(s => s.GetShipGamePlayData().GetTeam() == ShipTeam.EnemyTeam);
        Run("click GamePlayArmedShipWeaponsControllerMainGunsState.OnTriggered");
        for (int i = 0; i < 300; i++) { enemy.transform.position = new Vector3(aim.x, enemy.transform.position.y, aim.z); Engine.Frame(); }
        Console.WriteLine("enemy hp " + enemy.GetCurrentHP() + " hits " + GamePlayStatistics.Instance.GetStatisticsMainGuns().mHits + " dmg " + GamePlayStatistics.Instance.GetStatisticsMainGuns().mDamage);
        foreach (Ship s in UnityEngine.Object.FindObjectsOfType<Ship>()) Console.WriteLine(s.name + " " + s.GetShipGamePlayData().GetTeam() + " " + s.transform.position + " hp " + s.GetCurrentHP() + "/" + s.GetTotalHP());
        Console.WriteLine("exc " + string.Join("\n", Engine.Exceptions.Select(e => e.ToString().Split('\n')[0] + e.StackTrace.Split('\n')[0])));
    }
}
