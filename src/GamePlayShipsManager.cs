/*
 * Spawns and tracks every ship in a battle, either online through Photon or offline with bots.
 * Online, SpawnShips sets the team spots, allocates a view ID and enables RPCs. Update then
 * broadcasts that ID every second as SViewID, and each client spawns one ship per received ID.
 * Once a client holds a ship for every player it sends ImDone. When all players have reported
 * done, or the 50-second wait runs out, OnShipsSpawned is raised once. If the room is missing or
 * was joined too late, GoOffline leaves Photon and fills every empty slot with bot ships.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GamePlayShipsManager : Photon.PunBehaviour
{
    /// <summary>
    /// Seconds after the room's battle start time during which ships may still spawn online. A
    /// start 12,000 ms ago gives 50 - 12 = 38 seconds remaining.
    /// </summary>
    private const int sTimeToWait = 50;

    private static GamePlayShipsManager sInstance;

    /// <summary>
    /// Every spawned ship. Each one is also added to exactly one of the two team lists below.
    /// </summary>
    private List<Ship> mShips;
    private List<Ship> mPlayerTeamShips;
    private List<Ship> mEnemyTeamShips;
    /// <summary>
    /// The local player's ship. Online it stays null until a ship whose data reports IsLocalPlayer
    /// is spawned, and GoOffline uses that null to give the player a free slot.
    /// </summary>
    private Ship mPlayerShip;

    /// <summary>
    /// View ID allocated in SpawnShips and broadcast by Update, so other clients can instantiate
    /// this player's ship under it.
    /// </summary>
    private int mMyViewId;
    /// <summary>
    /// Guards OnShipsSpawned so the online paths in Update and ImDone raise it only once.
    /// </summary>
    private bool mSpawnComplete;

    private float mLastSendRPCTime;
    /// <summary>
    /// Set once the 60-second broadcast window ends or all players report done. From then on,
    /// Update does no more online work.
    /// </summary>
    private bool mStopSendingRPC;

    private int mSecondsRemained;

    /// <summary>
    /// IDs of players that sent ImDone, kept without duplicates.
    /// </summary>
    private List<int> mPlayersDone;

    /// <summary>
    /// Local seconds counted while Update runs the online checks. Used only in the room-lost
    /// analytics event.
    /// </summary>
    private float mTimeElapsed;

    /// <summary>
    /// Stays false until SpawnShips has allocated the view ID. SViewID and ImDone drop any RPC that
    /// arrives earlier.
    /// </summary>
    private bool mAcceptingAndSendingRPCsEnabled;

    public static GamePlayShipsManager Instance
    {
        get
        {
            return sInstance;
        }
    }

    void Awake()
    {
        sInstance = this;

        mShips = new List<Ship>();
        mPlayerTeamShips = new List<Ship>();
        mEnemyTeamShips = new List<Ship>();
        mPlayersDone = new List<int>();
    }

    void Update()
    {
        // Runs only while online and until broadcasting stops. GoOffline switches the scene
        // offline, which also ends this branch.
        if (!mStopSendingRPC && GamePlaySceneController.IsOnline())
        {
            if (PhotonNetwork.inRoom)
            {
                int roomStartTime = PhotonRoomPropertiesHelper.GetBattleStartTime(PhotonNetwork.room.CustomProperties);
                // Server time is in milliseconds, so the integer division truncates: 49,999 ms
                // counts as 49 elapsed seconds and leaves 1 second remaining.
                int timeElapsed = (PhotonNetwork.ServerTimestamp - roomStartTime) / 1000;
                mSecondsRemained = Mathf.Max(sTimeToWait - timeElapsed, 0);

                // The wait ran out before every player reported done, so the battle proceeds with
                // whichever ships have spawned.
                if (mSecondsRemained <= 0 && !mSpawnComplete)
                {
                    mSpawnComplete = true;
                    GamePlaySceneController.Instance.OnShipsSpawned();
                }

                // Broadcasting runs for 60 seconds from the battle start, 10 seconds past the
                // spawn wait. After that, the flag stops this branch.
                if (timeElapsed < 60)
                {
                    // Limits both RPCs to one send per second of game time.
                    if (Time.time - mLastSendRPCTime > 1.0f)
                    {
                        mLastSendRPCTime = Time.time;
                        // Sent to all via the server, this client included, so the local ship is
                        // spawned by the same SViewID path as remote ones.
                        photonView.RPC("SViewID", PhotonTargets.AllViaServer, mMyViewId, PhotonNetwork.player.ID);

                        PhotonPlayer[] players = PhotonNetwork.playerList;

                        // ImDone is sent only when this client holds a ship for every player
                        // currently in the room.
                        bool playersOk = true;
                        for (int i = 0; i < players.Length; i++)
                        {
                            if (GetShipByOwnerID(players[i].ID) == null)
                            {
                                playersOk = false;
                                break;
                            }
                        }

                        if (playersOk)
                        {
                            photonView.RPC("ImDone", PhotonTargets.AllViaServer, PhotonNetwork.player.ID);
                        }
                    }
                }
                else
                {
                    mStopSendingRPC = true;
                }
            }
            else
            {
                // The room was lost during the online phase, so log how long that phase lasted and
                // fall back to bots.
                AnalyticsManager.Instance.OneParameterEvent("spawn_ships_update_room_null", "elapsed", (int)mTimeElapsed);
                GoOffline();
            }
            mTimeElapsed += Time.deltaTime;
        }
    }

    /// <summary>
    /// Entry point for spawning. Online it only prepares, and the ships appear later as SViewID
    /// messages arrive. Offline it spawns every ship at once.
    /// </summary>
    public void SpawnShips()
    {
        if (GamePlaySceneController.IsOnline())
        {
            if (PhotonNetwork.inRoom)
            {
                int roomStartTime = PhotonRoomPropertiesHelper.GetBattleStartTime(PhotonNetwork.room.CustomProperties);
                int timeElapsed = (PhotonNetwork.ServerTimestamp - roomStartTime) / 1000;
                mSecondsRemained = Mathf.Max(sTimeToWait - timeElapsed, 0);

                // Joined after the 50-second spawn window closed, so this client plays offline
                // instead. The event reports how many seconds late it was.
                if (mSecondsRemained <= 0)
                {
                    AnalyticsManager.Instance.OneParameterEvent("entered_too_late", "seconds", timeElapsed - sTimeToWait);
                    GoOffline();
                }
                else
                {
                    MapSpots spots = MapsManager.Instance.GetCurrentMapInstance().GetMapSpots();
                    // Blue players put their own team on the A spots and red players on the B
                    // spots. SpawnPlayer and GoOffline choose spots the same way.
                    if (PhotonNetwork.player.GetTeam() == PunTeams.Team.blue)
                    {
                        spots.SetTeams(ShipTeam.PlayerTeam, ShipTeam.EnemyTeam);
                    }
                    else if (PhotonNetwork.player.GetTeam() == PunTeams.Team.red)
                    {
                        spots.SetTeams(ShipTeam.EnemyTeam, ShipTeam.PlayerTeam);
                    }

                    mMyViewId = PhotonNetwork.AllocateViewID();
                    mLastSendRPCTime = Time.time;
                    // From here on, SViewID and ImDone are accepted and Update's broadcasts carry
                    // a valid view ID.
                    mAcceptingAndSendingRPCsEnabled = true;
                }
            }
            else
            {
                AnalyticsManager.Instance.SimpletEvent("spawn_ships_room_null");
                GoOffline();
            }
        }
        else
        {
            SpawnOffline();
        }
    }

    public int GetSecondsRemained()
    {
        return mSecondsRemained;
    }

    public Ship GetPlayerShip()
    {
        return mPlayerShip;
    }

    public int ShipsCount()
    {
        return mShips.Count;
    }

    /// <summary>
    /// The index is into mShips in spawn order. An out-of-range index throws from the List.
    /// </summary>
    public Ship GetShip(int i)
    {
        return mShips[i];
    }

    public int PlayerTeamShipsCount()
    {
        return mPlayerTeamShips.Count;
    }

    public Ship GetPlayerTeamShip(int i)
    {
        return mPlayerTeamShips[i];
    }

    public int EnemyTeamShipsCount()
    {
        return mEnemyTeamShips.Count;
    }

    public Ship GetEnemyTeamShip(int i)
    {
        return mEnemyTeamShips[i];
    }

    /// <summary>
    /// Any team other than PlayerTeam counts the enemy list.
    /// </summary>
    public int TeamShipsCount(ShipTeam team)
    {
        if (team == ShipTeam.PlayerTeam)
        {
            return PlayerTeamShipsCount();
        }
        else
        {
            return EnemyTeamShipsCount();
        }
    }

    public Ship GetTeamShip(ShipTeam team, int i)
    {
        if (team == ShipTeam.PlayerTeam)
        {
            return GetPlayerTeamShip(i);
        }
        else
        {
            return GetEnemyTeamShip(i);
        }
    }

    /// <summary>
    /// Linear scan that returns null when no ship has that in-game ID. GetNonUsedInGameID relies on
    /// that null.
    /// </summary>
    public Ship GetShipByInGameID(int id)
    {
        foreach (Ship ship in mShips)
        {
            if (ship.GetShipGamePlayData().InGameID() == id)
            {
                return ship;
            }
        }
        return null;
    }

    /// <summary>
    /// In-team IDs are slot indices within one team, so the same ID can occur once per team.
    /// GoOffline uses a null result to find empty slots.
    /// </summary>
    public Ship GetShipByInTeamID(ShipTeam team, int id)
    {
        if (team == ShipTeam.PlayerTeam)
        {
            foreach (Ship ship in mPlayerTeamShips)
            {
                if (ship.GetShipGamePlayData().InTeamID() == id)
                {
                    return ship;
                }
            }
        }
        else
        {
            if (team == ShipTeam.EnemyTeam)
            {
                foreach (Ship ship in mEnemyTeamShips)
                {
                    if (ship.GetShipGamePlayData().InTeamID() == id)
                    {
                        return ship;
                    }
                }
            }
            else
            {
                CSLog.ThrowException("Unknown team:" + team);
            }
        }
        return null;
    }

    /// <summary>
    /// Owner IDs are compared with Photon player IDs. Returns the first matching ship, or null if
    /// none matches.
    /// </summary>
    public Ship GetShipByOwnerID(int id)
    {
        foreach (Ship ship in mShips)
        {
            if (ship.GetPhotonShipLogic().GetOwnerID() == id)
            {
                return ship;
            }
        }
        return null;
    }

    /// <summary>
    /// Counts ships in the Fighting state. Any team other than PlayerTeam reads the enemy list.
    /// </summary>
    public int TeamAlivePlayers(ShipTeam team)
    {
        int alivePlayers = 0;

        List<Ship> ships = (team == ShipTeam.PlayerTeam) ? mPlayerTeamShips : mEnemyTeamShips;
        foreach (Ship ship in ships)
        {
            if (ship.GetState() == ShipState.Fighting)
            {
                alivePlayers++;
            }
        }

        return alivePlayers;
    }

    public void OnBattleFinished()
    {
        foreach (Ship ship in mShips)
        {
            ship.OnBattleFinished();
        }
    }

    /// <summary>
    /// Builds a full offline battle. The spots are shuffled, the player team takes the A spots and
    /// the enemy team the B spots. The local player gets one random player-team slot and every
    /// other slot becomes a bot.
    /// </summary>
    private void SpawnOffline()
    {
        MapSpots spots = MapsManager.Instance.GetCurrentMapInstance().GetMapSpots();
        spots.Randomize();
        spots.SetTeams(ShipTeam.PlayerTeam, ShipTeam.EnemyTeam);

        // A count of -1 means no offline ship list exists yet. It is then built for every player
        // the map needs except the local one.
        if (GamePlaySceneController.OfflineShipsCount() == -1)
        {
            GamePlaySceneController.InitNextOfflineShips(MapsManager.Instance.PlayersNeeded(MapsManager.Instance.GetCurrentMap()) - 1, PlayerShipsState.Instance.GetCurrentInUseShip());
        }

        // Both teams are filled to the map's team spot count.
        int playersCount = spots.TeamSpotsCount();
        int botsCount = spots.TeamSpotsCount();

        // Random slot for the local player, picked by MyMath.GetRandomInt between 0 and
        // playersCount - 1.
        int playerIndex = MyMath.GetRandomInt(0, playersCount - 1);
        // Walks the offline ship list and advances only for bot ships, so the local player's slot
        // uses no entry. With 3 slots per side and the player in slot 1, bots use entries 0 and 1
        // on their own team and 2, 3 and 4 on the enemy team.
        int offslineIndex = 0;

        GamePlayBotDifficultyLevel botDifficultyLevel = GamePlayBot.GetCurrentBotDifficultyLevel();

        for (int i = 0; i < playersCount; i++)
        {
            bool isMe = (i == playerIndex);
            string shipName = isMe ? PlayerShipsState.Instance.GetCurrentInUseShip() : GamePlaySceneController.GetOfflineShip(offslineIndex);
            string playerName = isMe ? GameData.Instance.GetPlayerData().PlayerName() : BotNames.GetName();
            int level = isMe ? GameData.Instance.GetPlayerData().CurrentLevel() : 1;
            Ship ship = Ships.Instance.GetOfflineInstance(shipName,
                                                          playerName,
                                                          level,
                                                          ShipTeam.PlayerTeam,
                                                          i,
                                                          GetNonUsedInGameID(),
                                                          i == playerIndex,
                                                          spots.GetSpotA(i),
                                                          botDifficultyLevel);
            mShips.Add(ship);
            mPlayerTeamShips.Add(ship);
            if (i == playerIndex)
            {
                mPlayerShip = ship;
            }
            else
            {
                offslineIndex++;
            }
        }

        for (int i = 0; i < botsCount; i++)
        {
            string shipName = GamePlaySceneController.GetOfflineShip(offslineIndex);
            string playerName = BotNames.GetName();
            Ship ship = Ships.Instance.GetOfflineInstance(shipName,
                                                          playerName,
                                                          1,
                                                          ShipTeam.EnemyTeam,
                                                          i,
                                                          GetNonUsedInGameID(),
                                                          false,
                                                          spots.GetSpotB(i),
                                                          botDifficultyLevel);
            mShips.Add(ship);
            mEnemyTeamShips.Add(ship);

            offslineIndex++;
        }

        // OnShipsSpawned is raised one second later rather than immediately.
        StartCoroutine(DelayedOnShipsSpawned());
    }

    /// <summary>
    /// Falls back to offline play. It leaves the room and disconnects a second later. If no ships
    /// exist yet it spawns a whole offline battle; otherwise it adds bots only into the team slots
    /// that are still empty.
    /// </summary>
    private void GoOffline()
    {
        if (PhotonNetwork.inRoom)
        {
            PhotonNetwork.LeaveRoom();
        }

        StartCoroutine(DelayedDisconnect());

        GamePlaySceneController.SetIsOnline(false);
        // The offline ship list is rebuilt on every fallback, so bot ships come from a fresh list.
        GamePlaySceneController.InitNextOfflineShips(MapsManager.Instance.PlayersNeeded(MapsManager.Instance.GetCurrentMap()) - 1, PlayerShipsState.Instance.GetCurrentInUseShip());

        if (mShips.Count == 0)
        {
            SpawnOffline();
        }
        else
        {
            MapSpots spots = MapsManager.Instance.GetCurrentMapInstance().GetMapSpots();

            int playersCount = spots.TeamSpotsCount();
            int botsCount = spots.TeamSpotsCount();

            int offslineIndex = 0;
            int myFakeIndex = -1;

            // The local ship never arrived, so it takes a random empty player-team slot. Only that
            // slot gets the player's own ship, name and level.
            if (mPlayerShip == null)
            {
                List<int> notFullIDs = new List<int>();
                for (int i = 0; i < playersCount; i++)
                {
                    if (GetShipByInTeamID(ShipTeam.PlayerTeam, i) == null)
                    {
                        notFullIDs.Add(i);
                    }
                }
                int randomMyFreeID = MyMath.GetRandomInt(0, notFullIDs.Count - 1);
                myFakeIndex = notFullIDs[randomMyFreeID];
            }

            GamePlayBotDifficultyLevel botDifficultyLevel = GamePlayBot.GetCurrentBotDifficultyLevel();

            // Existing online ships keep their slots. Only slots with no ship for that in-team ID
            // are filled.
            for (int i = 0; i < playersCount; i++)
            {
                if (GetShipByInTeamID(ShipTeam.PlayerTeam, i) != null)
                {
                    continue;
                }

                bool isMe = (i == myFakeIndex);
                string shipName = isMe ? PlayerShipsState.Instance.GetCurrentInUseShip() : GamePlaySceneController.GetOfflineShip(offslineIndex);
                string playerName = isMe ? GameData.Instance.GetPlayerData().PlayerName() : BotNames.GetName();
                int level = isMe ? GameData.Instance.GetPlayerData().CurrentLevel() : 1;
                // Spots follow the local player's Photon team: blue puts the player team on A and
                // the enemy on B, red does the reverse, matching what SpawnShips set.
                Ship ship = Ships.Instance.GetOfflineInstance(shipName,
                                                              playerName,
                                                              level,
                                                              ShipTeam.PlayerTeam,
                                                              i,
                                                              GetNonUsedInGameID(),
                                                              i == myFakeIndex,
                                                              (PhotonNetwork.player.GetTeam() == PunTeams.Team.blue) ? spots.GetSpotA(i) : spots.GetSpotB(i),
                                                              botDifficultyLevel);
                mShips.Add(ship);
                mPlayerTeamShips.Add(ship);
                if (i == myFakeIndex)
                {
                    mPlayerShip = ship;
                }
                else
                {
                    offslineIndex++;
                }
            }

            for (int i = 0; i < botsCount; i++)
            {
                if (GetShipByInTeamID(ShipTeam.EnemyTeam, i) != null)
                {
                    continue;
                }

                string shipName = GamePlaySceneController.GetOfflineShip(offslineIndex);
                string playerName = BotNames.GetName();
                Ship ship = Ships.Instance.GetOfflineInstance(shipName,
                                                              playerName,
                                                              1,
                                                              ShipTeam.EnemyTeam,
                                                              i,
                                                              GetNonUsedInGameID(),
                                                              false,
                                                              (PhotonNetwork.player.GetTeam() == PunTeams.Team.blue) ? spots.GetSpotB(i) : spots.GetSpotA(i),
                                                              botDifficultyLevel);
                mShips.Add(ship);
                mEnemyTeamShips.Add(ship);

                offslineIndex++;
            }

            StartCoroutine(DelayedOnShipsSpawned());
        }
    }

    /// <summary>
    /// Returns the lowest in-game ID that no ship uses yet; with IDs 0, 1 and 3 taken it returns 2.
    /// Each call must come after the previous ship was added to mShips, or the same ID is handed
    /// out twice.
    /// </summary>
    private int GetNonUsedInGameID()
    {
        int ID = 0;
        while (true)
        {
            if (GetShipByInGameID(ID) == null)
            {
                return ID;
            }

            ID++;
        }
    }

    /// <summary>
    /// Instantiates the ship for a player's view ID and files it under the team its gameplay data
    /// reports. It then places the ship at the spot indexed by its in-team ID, on the A side for
    /// blue players and the B side for red.
    /// </summary>
    private void SpawnPlayer(int viewID, PhotonPlayer player)
    {
        Ship ship = Ships.Instance.GetMultiplayerInstance(player, viewID);
        mShips.Add(ship);

        if (ship.GetShipGamePlayData().IsLocalPlayer())
        {
            mPlayerShip = ship;
        }

        if (ship.GetShipGamePlayData().GetTeam() == ShipTeam.PlayerTeam)
        {
            mPlayerTeamShips.Add(ship);
        }
        else
        {
            mEnemyTeamShips.Add(ship);
        }

        MapSpots spots = MapsManager.Instance.GetCurrentMapInstance().GetMapSpots();
        Transform spot = null;
        if (player.GetTeam() == PunTeams.Team.blue)
        {
            spot = spots.GetSpotA(ship.GetShipGamePlayData().InTeamID());
        }
        else
        {
            spot = spots.GetSpotB(ship.GetShipGamePlayData().InTeamID());
        }

        // Only x and z come from the spot. The height is the ship's buoyancy level, and only the
        // spot's yaw is kept.
        ship.transform.position = new Vector3(spot.position.x, ship.GetShipPhysics().GetBuoyancyY(), spot.position.z);
        ship.transform.eulerAngles = new Vector3(0.0f, spot.eulerAngles.y, 0.0f);
        ship.transform.localScale = Vector3.one;
    }

    private IEnumerator DelayedOnShipsSpawned()
    {
        yield return new WaitForSeconds(1.0f);
        GamePlaySceneController.Instance.OnShipsSpawned();
    }

    /// <summary>
    /// Waits a second after LeaveRoom before disconnecting, and skips the call if already
    /// disconnected.
    /// </summary>
    private IEnumerator DelayedDisconnect()
    {
        yield return new WaitForSeconds(1.0f);
        if (PhotonNetwork.connectionState != ConnectionState.Disconnected)
        {
            PhotonNetwork.Disconnect();
        }
    }

    /// <summary>
    /// Only logs the cause. No spawning state changes here.
    /// </summary>
    public override void OnConnectionFail(DisconnectCause cause)
    {
        AnalyticsManager.Instance.OneParameterEvent("gameplay_connection_fail", "cause", cause.ToString().ToLower());
    }

    /// <summary>
    /// RPC handler that spawns the ship for a player's view ID unless that player already owns one,
    /// so Update's repeated broadcasts spawn each ship once. Messages for players not in the
    /// current player list are ignored.
    /// </summary>
    [PunRPC]
    private void SViewID(int viewID, int playerID)
    {
        if (!GamePlaySceneController.IsOnline())
        {
            AnalyticsManager.Instance.SimpletEvent("sviewid_when_not_online");
            return;
        }

        if (!mAcceptingAndSendingRPCsEnabled)
        {
            AnalyticsManager.Instance.SimpletEvent("accnsend_rpcs_not_enabled_sviewid");
            return;
        }

        PhotonPlayer player = null;
        PhotonPlayer[] photonPlayers = PhotonNetwork.playerList;
        for (int i = 0; i < photonPlayers.Length; i++)
        {
            if (photonPlayers[i].ID == playerID)
            {
                player = photonPlayers[i];
                break;
            }
        }

        if (player == null)
        {
            return;
        }

        try
        {
            if (GetShipByOwnerID(playerID) == null)
            {
                // Spawning needs the in-game ID, in-team ID and team in the player's custom
                // properties. If any of them is missing, this client leaves the battle.
                if (PhotonPlayerPropertiesHelper.HasPlayerInGameID(player.CustomProperties) &&
                    PhotonPlayerPropertiesHelper.HasPlayerInTeamID(player.CustomProperties) &&
                    PhotonPlayerPropertiesHelper.HasPlayerTeam(player.CustomProperties))
                {
                    // Incoming Photon messages are paused while the ship is created and resumed
                    // afterwards.
                    PhotonNetwork.isMessageQueueRunning = false;
                    SpawnPlayer(viewID, player);
                    PhotonNetwork.isMessageQueueRunning = true;
                }
                else
                {
                    AnalyticsManager.Instance.SimpletEvent("spawn_invalid_data");
                    InstantLeave();
                }
            }
        }
        catch
        {
            // Any exception during lookup or spawn ends the battle for this client. InstantLeave
            // resumes the message queue, which may still be paused.
            AnalyticsManager.Instance.SimpletEvent("ship_inst_err");
            InstantLeave();
        }
    }

    /// <summary>
    /// RPC handler that records a player as done. Once every player in the room has reported, it
    /// raises OnShipsSpawned and stops the broadcasts, unless the timeout already did.
    /// </summary>
    [PunRPC]
    private void ImDone(int playerID)
    {
        if (!GamePlaySceneController.IsOnline())
        {
            AnalyticsManager.Instance.SimpletEvent("imdone_when_not_online");
            return;
        }

        if (!mAcceptingAndSendingRPCsEnabled)
        {
            AnalyticsManager.Instance.SimpletEvent("accnsend_rpcs_not_enabled_imdone");
            return;
        }

        if (!mPlayersDone.Exists(delegate(int x) { return x == playerID; }))
        {
            mPlayersDone.Add(playerID);
        }

        PhotonPlayer[] photonPlayers = PhotonNetwork.playerList;
        for (int i = 0; i < photonPlayers.Length; i++)
        {
            // Any player in the room who has not yet reported ends the check. Players who sent
            // ImDone and then left do not block it.
            if (!mPlayersDone.Exists(delegate(int x) { return x == photonPlayers[i].ID; }))
            {
                return;
            }
        }

        if (!mSpawnComplete)
        {
            mSpawnComplete = true;
            mStopSendingRPC = true;
            GamePlaySceneController.Instance.OnShipsSpawned();
        }
    }

    /// <summary>
    /// Hard exit to the main menu through the loading screen. The ads flag is cleared and the
    /// forced-menu flag is set for the menu scene.
    /// </summary>
    private void InstantLeave()
    {
        // Resumes the message queue first, since it may have been paused mid-spawn when an
        // exception was thrown.
        PhotonNetwork.isMessageQueueRunning = true;

        if (PhotonNetwork.inRoom)
        {
            PhotonNetwork.LeaveRoom();
        }

        if (PhotonNetwork.connectionState != ConnectionState.Disconnected)
        {
            PhotonNetwork.Disconnect();
        }

        Sound2DManager.Instance.StopMusic();

        MainMenuSceneController.sNeedToShowAds = false;
        MainMenuSceneController.sForcedGoToMenu = true;
        LoadingScreenSceneController.SetNextSceneToLoad(Scenes.MAIN_MENU_SCENE);
        MySceneManager.InstantPushScene(Scenes.LOADING_SCREEN_SCENE);
    }
}
