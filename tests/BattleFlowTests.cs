/*
 * Runs whole battles the way a player reaches them: from the main menu into the waiting room,
 * then, when no one else joins, into an offline battle against bots. EnterWaitingRoom and
 * StartOfflineBattle chain those steps, each wait bounded by a frame budget. Battles end by
 * sinking ships through the game's own damage call (Sink, SinkTeam), and WaitForLevelEnd lets the
 * end screen settle. Stat<T> reads the saved totals that the assertions compare with the Photon
 * room state, game state, money and on-screen texts.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

/// <summary>Waiting room, battle flow and level end as the host builds the scenes.</summary>
public class BattleFlowTests : GameTest
{
    /// <summary>
    /// These shortcuts read the current singletons on every access, so they follow whichever battle
    /// scene is loaded. State dereferences Battle, so any wait must check Battle for null before
    /// reading State.
    /// </summary>
    private static GamePlaySceneController Battle { get { return GamePlaySceneController.Instance; } }
    private static GamePlayShipsManager ShipsManager { get { return GamePlayShipsManager.Instance; } }
    private static GamePlayState State { get { return Battle.GetGamePlayState(); } }

    private void EnterWaitingRoom()
    {
        StartToMainMenu();
        Run("click MainMenuSceneController.OnBattleTriggered");
        RunUntil(() => Scene == "WAITING_ROOM", 120);
    }

    /// <summary>Waits out the waiting room (no other player comes), then the battle's calibration.</summary>
    private void StartOfflineBattle()
    {
        EnterWaitingRoom();
        // The waiting room is given up to 4500 frames to time out and load the battle. Calibration
        // is then given up to 900 frames to reach Fighting.
        RunUntil(() => Scene == "GAME_PLAY_SCENE", 4500);
        RunUntil(() => Battle != null && State == GamePlayState.Fighting, 900);
    }

    /// <summary>Sinks a ship through the game's own damage path, with the player as the one who fired.</summary>
    private static void Sink(Ship ship)
    {
        // Damage equals the ship's total HP, so one call sinks it. The player's ship is passed as
        // the shooter, so the kill is credited to the player.
        ship.OnInfluenceDamage(ShipDieReason.InfluenceFire, ShipsManager.GetPlayerShip(), ship.GetTotalHP());
    }

    private static void SinkTeam(ShipTeam team)
    {
        // Sinks the team's ships in index order, reading the count again on each pass.
        for (int i = 0; i < ShipsManager.TeamShipsCount(team); i++)
        {
            Sink(ShipsManager.GetTeamShip(team, i));
        }
    }

    private static void WaitForLevelEnd()
    {
        // Waits at most 120 frames for the end screen to exist, then runs 60 more frames. The
        // callers read rewards and page contents only after this.
        RunUntil(() => Find<LevelEndScreenController>() != null, 120);
        Program.Frames(60);
    }

    [Fact]
    public void MatchmakingConnectsFindsNoRoomCreatesOneAndWaits()
    {
        EnterWaitingRoom();
        Program.Frames(10);
        // After 10 frames the player is connected and in a room whose size is the current map's
        // PlayersNeeded. The player's custom properties carry the ship in use. After 300 more
        // frames the scene is still the waiting room.
        Assert.Equal(ConnectionState.Connected, PhotonNetwork.connectionState);
        Assert.True(PhotonNetwork.inRoom);
        Assert.Equal(MapsManager.Instance.PlayersNeeded(MapsManager.Instance.GetCurrentMap()), PhotonNetwork.room.MaxPlayers);
        Assert.Equal(PlayerShipsState.Instance.GetCurrentInUseShip(), PhotonPlayerPropertiesHelper.GetShipName(PhotonNetwork.player.CustomProperties));
        Program.Frames(300);
        Assert.Equal("WAITING_ROOM", Scene);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void CancelLeavesTheRoomAndGoesBackToTheMenu()
    {
        EnterWaitingRoom();
        Program.Frames(10);
        Run("click WaitingRoomSceneController.OnCancelTriggered");
        RunUntil(() => Scene == "MAIN_MENU_SCENE", 120);
        Program.Frames(5);
        // Cancel both leaves the room and disconnects.
        Assert.False(PhotonNetwork.inRoom);
        Assert.Equal(ConnectionState.Disconnected, PhotonNetwork.connectionState);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void NoPlayersComeSoTheBattleStartsOfflineAgainstBots()
    {
        StartOfflineBattle();
        Assert.False(GamePlaySceneController.IsOnline());
        Assert.Equal(ConnectionState.Disconnected, PhotonNetwork.connectionState);
        int needed = MapsManager.Instance.PlayersNeeded(MapsManager.Instance.GetCurrentMap());
        // The offline battle fills the map's player count with bots and gives half to the enemy
        // team by integer division. For example, if 8 are needed there are 8 ships and 4 enemies;
        // with 7 there would be 3 enemies. Exactly one ship is the local player.
        Assert.Equal(needed, ShipsManager.ShipsCount());
        Assert.Equal(needed / 2, ShipsManager.EnemyTeamShipsCount());
        Assert.Equal(1, Enumerable.Range(0, ShipsManager.ShipsCount()).Count(i => ShipsManager.GetShip(i).GetShipGamePlayData().IsLocalPlayer()));
        Program.Frames(90);
        Assert.Equal(GamePlayState.Fighting, State);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void SpawnAtTheMapSpotsPaysDurabilityAndCalibrates()
    {
        EnterWaitingRoom();
        string ship = PlayerShipsState.Instance.GetCurrentInUseShip();
        int durability = PlayerShipsState.Instance.GetDurability(ship);
        // Durability is read in the waiting room, before the battle loads. By calibration it has
        // dropped by 25, and auto saving is off.
        RunUntil(() => Scene == "GAME_PLAY_SCENE", 4500);
        RunUntil(() => Battle != null && State == GamePlayState.Calibrating, 300);
        Assert.Equal(durability - 25, PlayerShipsState.Instance.GetDurability(ship));
        Assert.False(Field<bool>(SavedData.Instance, "mAutoSaving"));
        MapSpots spots = MapsManager.Instance.GetCurrentMapInstance().GetMapSpots();
        Vector3 player = ShipsManager.GetPlayerShip().transform.position;
        // A spawn matches when the player's x and z are each within 1 unit of one of the player
        // team's spots. Height is ignored.
        Assert.Contains(Enumerable.Range(0, spots.TeamSpotsCount()).Select(i => spots.GetSpotByTeam(ShipTeam.PlayerTeam, i).position),
            p => Mathf.Abs(p.x - player.x) < 1f && Mathf.Abs(p.z - player.z) < 1f);
        RunUntil(() => State == GamePlayState.Fighting, 900);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void DeathSwitchesToSpectatingAndLeavingThenShowsTheLevelEnd()
    {
        StartOfflineBattle();
        Ship me = ShipsManager.GetPlayerShip();
        // The player's ship is sunk by the first enemy, which moves the game to Spectating. Going
        // to the menu then moves it to LeaveSpectate and shows the end screen. One death is
        // recorded, with neither a victory nor a defeat.
        me.OnInfluenceDamage(ShipDieReason.InfluenceFire, ShipsManager.GetEnemyTeamShip(0), me.GetTotalHP());
        Program.Frames(2);
        Assert.Equal(GamePlayState.Spectating, State);
        Run("click GamePlayExitNotification.OnToMenuTriggered");
        Assert.Equal(GamePlayState.LeaveSpectate, State);
        WaitForLevelEnd();
        Assert.Equal(1, (int)Stat<StatisticsSkill>().mDeaths);
        Assert.Equal(0, (int)Stat<StatisticsTeamPlay>().mDefeats + Stat<StatisticsTeamPlay>().mVictories);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void LeavingAliveCountsAsDefeatAndDeathAndGoesToTheMenu()
    {
        StartOfflineBattle();
        // Surrendering while afloat moves the game to LeaveBattle and goes straight to the main
        // menu. It records both a defeat and a death.
        Run("click GamePlayExitNotification.OnSurrenderTriggered");
        Assert.Equal(GamePlayState.LeaveBattle, State);
        RunUntil(() => Scene == "MAIN_MENU_SCENE", 900);
        Assert.Equal(1, (int)Stat<StatisticsTeamPlay>().mDefeats);
        Assert.Equal(1, (int)Stat<StatisticsSkill>().mDeaths);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void SinkingTheEnemyTeamWinsAndRecordsTheKills()
    {
        StartOfflineBattle();
        // The enemy count is read before sinking. The saved units destroyed, the kill statistics
        // and the player ship's KilledShips must all equal it.
        int kills = ShipsManager.EnemyTeamShipsCount();
        SinkTeam(ShipTeam.EnemyTeam);
        Program.Frames(2);
        Assert.Equal(GamePlayState.Victory, State);
        Assert.Equal(kills, SavedData.Instance.GetInt(SaveKeys.GetUnitsDestroyedKey(), 0));
        Assert.Equal(1, (int)Stat<StatisticsTeamPlay>().mVictories);
        Assert.Equal(kills, (int)Stat<StatisticsSkill>().mKills);
        Assert.Equal(kills, ShipsManager.GetPlayerShip().GetShipGamePlayData().KilledShips());
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void LosingTheOwnTeamIsADefeat()
    {
        StartOfflineBattle();
        for (int i = 0; i < ShipsManager.PlayerTeamShipsCount(); i++)
        {
            Ship ship = ShipsManager.GetPlayerTeamShip(i);
            // Every player-team ship is credited to the first enemy. This gives a defeat and
            // leaves the saved units destroyed at 0.
            ship.OnInfluenceDamage(ShipDieReason.InfluenceFire, ShipsManager.GetEnemyTeamShip(0), ship.GetTotalHP());
        }
        Program.Frames(2);
        Assert.Equal(GamePlayState.Defeat, State);
        Assert.Equal(1, (int)Stat<StatisticsTeamPlay>().mDefeats);
        Assert.Equal(0, SavedData.Instance.GetInt(SaveKeys.GetUnitsDestroyedKey(), 0));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TimeOutWithEqualTeamsCountsAsVictory()
    {
        StartOfflineBattle();
        // Seconds per frame raised: the battle's 900 s pass in fewer frames, by the game's own clock.
        Engine.FrameTime = 1f;
        // Auto saving is switched off before the long run of one-second frames.
        SavedData.Instance.SetAutoSaving(false);
        // 1000 frames of 1 s each cover the battle's 900 s, so the wait ends on a timeout result.
        RunUntil(() => State != GamePlayState.Fighting && State != GamePlayState.Spectating, 1000);
        Assert.Equal(0, Battle.GetBattleSecondsRemained());
        int mine = ShipsManager.TeamAlivePlayers(ShipTeam.PlayerTeam), theirs = ShipsManager.TeamAlivePlayers(ShipTeam.EnemyTeam);
        // A tie counts as a win: 3 alive against 3 gives Victory, 2 against 3 gives Defeat.
        Assert.Equal(mine >= theirs ? GamePlayState.Victory : GamePlayState.Defeat, State);
    }

    [Fact]
    public void LostRoomMidBattleGoesOfflineWithBots()
    {
        StartOfflineBattle();
        // The battle was online and its room is gone: the next frame must carry on offline.
        GamePlaySceneController.SetIsOnline(true);
        Program.Frames(3);
        Assert.False(GamePlaySceneController.IsOnline());
        Assert.Equal(GamePlayState.Fighting, State);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ForcedLeaveAppliesStatisticsAndShowsConnectionLostInTheMenu()
    {
        StartOfflineBattle();
        // One enemy is sunk before the forced leave. The leave is called twice, yet the state
        // stays ForcedLeave and only 1 kill is counted.
        Sink(ShipsManager.GetEnemyTeamShip(0));
        Battle.ForcedLeaveGame();
        Battle.ForcedLeaveGame();
        Assert.Equal(GamePlayState.ForcedLeave, State);
        RunUntil(() => Scene == "MAIN_MENU_SCENE", 900);
        Program.Frames(10);
        Assert.Equal(1, (int)Stat<StatisticsSkill>().mKills);
        Assert.False(MainMenuSceneController.sNeedToShowAds);
        // The menu's texts are upper-cased, so the connection-lost message is found whatever its
        // case.
        Assert.Contains("CONNECTION", Run("texts").ToUpper());
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void VictoryRewardsAreEarnedOnceThenBackToTheMenu()
    {
        StartOfflineBattle();
        int gold = Money.Gold(), dollars = Money.Dollars(), rank = GameData.Instance.GetPlayerData().Rank();
        SinkTeam(ShipTeam.EnemyTeam);
        Program.Frames(2);
        // Per the variable names at the premium test, (true, false) gives the regular victory
        // bonus and (true, true) the premium one. The assertion only requires the (true, false)
        // gold bonus to exceed the (false, false) one.
        int expectedGold = LevelEndRewardCalculator.GetGoldBonus(true, false);
        int expectedDollars = LevelEndRewardCalculator.GetDollarsBonus(true, false);
        Assert.True(expectedGold > LevelEndRewardCalculator.GetGoldBonus(false, false));
        WaitForLevelEnd();
        // Gold, dollars and rank each rise by exactly their bonus by the time the end screen
        // settles, and auto saving is back on. Gold is unchanged after returning to the menu, so
        // the reward is paid once.
        Assert.Equal(gold + expectedGold, Money.Gold());
        Assert.Equal(dollars + expectedDollars, Money.Dollars());
        Assert.Equal(rank + LevelEndRewardCalculator.GetRankBonus(true, false), GameData.Instance.GetPlayerData().Rank());
        Assert.True(Field<bool>(SavedData.Instance, "mAutoSaving"));
        Run("click LevelEndScreenController.OnToMenuTriggered");
        RunUntil(() => Scene == "MAIN_MENU_SCENE", 900);
        Assert.Equal(gold + expectedGold, Money.Gold());
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void PremiumBoughtOnTheScreenAddsThePremiumRewardToo()
    {
        StartOfflineBattle();
        Sink(ShipsManager.GetEnemyTeamShip(0));
        SinkTeam(ShipTeam.EnemyTeam);
        Program.Frames(2);
        int regular = LevelEndRewardCalculator.GetGoldBonus(true, false), premium = LevelEndRewardCalculator.GetGoldBonus(true, true);
        Assert.True(premium > regular);
        int gold = Money.Gold();
        WaitForLevelEnd();
        Assert.Equal(gold + regular, Money.Gold());
        // Buying premium while the end screen is shown adds the premium amount on top of the
        // regular one already paid, for a total of gold + regular + premium.
        GameData.Instance.GetPremium().OnPurchase(1);
        Program.Frames(3);
        Assert.Equal(gold + regular + premium, Money.Gold());
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TeamAndStatisticsPagesShowThePlayersAndThisBattle()
    {
        StartOfflineBattle();
        Sink(ShipsManager.GetEnemyTeamShip(0));
        SinkTeam(ShipTeam.EnemyTeam);
        WaitForLevelEnd();
        Run("click LevelEndScreenController.OnTeamTriggered", "frames 2");
        // The team page holds one table entry per ship in the battle.
        Assert.Equal(ShipsManager.ShipsCount(), UnityEngine.Object.FindObjectsOfType<LevelEndScreenTableEntry>().Length);
        string playerName = ShipsManager.GetPlayerShip().GetShipGamePlayData().GetPlayerName();
        Assert.Contains("PlayerTeamBestPlayer: ", Run("texts"));
        Run("click LevelEndScreenController.OnStatisticsTriggered", "frames 2");
        string texts = Run("texts");
        Assert.Contains("PlayerName: " + playerName, texts);
        // The statistics page shows this battle's kills, which equal the enemy team's size.
        Assert.Contains("Kills: " + ShipsManager.EnemyTeamShipsCount(), texts);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TheBattleShowsThePlayersSpeedAndHPAndNoShellsWarningWithShellsLeft()
    {
        StartOfflineBattle();
        Ship me = ShipsManager.GetPlayerShip();
        string texts = Run("texts");
        Assert.Contains("CurrentSpeedValueText: " + GamePlayStringsPool.Instance.GetSpeed(0f), texts);
        // The HP text shows the total, then the current value inside a colour tag. The empty-shell
        // warning text is absent while shells remain.
        Assert.Contains("HPValue: " + StringUtils.GetFormatedInt(me.GetTotalHP()) + "/<color=#E8E8E8FF>" + StringUtils.GetFormatedInt(me.GetCurrentHP()), texts);
        Assert.DoesNotContain(Text("NoShellsWarningMessage"), texts);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void EscapeInBattleOffersToLeave()
    {
        StartOfflineBattle();
        // Popups are closed first; Escape then opens the exit notification's content, and
        // Surrender from it leads to LeaveBattle.
        ClosePopups();
        Run("key Escape", "frames 10");
        Assert.True(Field<GameObject>(GamePlayExitNotification.Instance, "mContent").activeSelf);
        Run("click GamePlayExitNotification.OnSurrenderTriggered");
        Assert.Equal(GamePlayState.LeaveBattle, State);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TheItemButtonsHideWhenThePlayersShipSinks()
    {
        StartOfflineBattle();
        // Three item buttons exist while the player's ship is afloat. None remain 15 frames after
        // it sinks.
        Assert.Equal(3, UnityEngine.Object.FindObjectsOfType<GamePlayItem>().Length);
        Ship me = ShipsManager.GetPlayerShip();
        me.OnInfluenceDamage(ShipDieReason.InfluenceFire, ShipsManager.GetEnemyTeamShip(0), me.GetTotalHP());
        Program.Frames(15);
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<GamePlayItem>());
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TheMainGunsButtonHidesAtTheLevelEnd()
    {
        StartOfflineBattle();
        Assert.NotNull(Find<GamePlayArmedShipWeaponsControllerMainGunsState>());
        SinkTeam(ShipTeam.EnemyTeam);
        WaitForLevelEnd();
        // The main guns button exists during the fight and is gone once the end screen has
        // settled.
        Assert.Null(Find<GamePlayArmedShipWeaponsControllerMainGunsState>());
        Assert.Empty(Engine.Exceptions);
    }

    /// <summary>The saved totals of a statistics kind.</summary>
    private static T Stat<T>() where T : new()
    {
        // Builds a fresh T, invokes its public Load method by reflection, and returns it with the
        // saved totals. If T has no public Load method, GetMethod gives null and the Invoke call
        // throws.
        T stat = new T();
        typeof(T).GetMethod("Load").Invoke(stat, null);
        return stat;
    }

}
