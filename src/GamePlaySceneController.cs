/*
 * Runs one battle scene. Start prepares settings, takes durability from the ship in use, builds
 * the map and spawns ships. OnShipsSpawned then starts tilt calibration, and OnCalibrationDone
 * begins the fight. mState moves through Calibrating, Fighting and Spectating to one ending state,
 * and Update polls it each frame to advance the battle clock, detect a lost online room and decide
 * victory or defeat. The static fields outlive the scene, so the online flag and the offline ship
 * list can be set before the scene loads.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;

public class GamePlaySceneController : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so Instance is null until this component has awoken and then refers to the
    /// most recently awoken controller.
    /// </summary>
    private static GamePlaySceneController sInstance;
    /// <summary>
    /// Static so it survives scene loads. Update clears it when an online room is lost, and play
    /// then continues offline.
    /// </summary>
    private static bool sIsOnline;
    /// <summary>
    /// Null until InitNextOfflineShips runs, and replaced with a new list on each call.
    /// </summary>
    private static List<string> sNextOfflineShips;
    
    public static GamePlaySceneController Instance
    {
        get { return sInstance; }
    }
    
    public static void SetIsOnline(bool state)
    {
        sIsOnline = state;
    }
    
    public static bool IsOnline()
    {
        return sIsOnline;
    }

    /// <summary>
    /// Fills the list with count names picked at random from Ships.sShipsName, and repeats are
    /// possible. A count of 0 leaves an empty list, so OfflineShipsCount then returns 0, not -1.
    /// </summary>
    public static void InitNextOfflineShips(int count, string playerShip)
    {
        sNextOfflineShips = new List<string>();
        for (int i = 0; i < count; i++)
        {
            string shipName = Ships.sShipsName[MyMath.GetRandomInt(0, Ships.sShipsName.Length - 1)];
            sNextOfflineShips.Add(shipName);
        }
    }
    
    public static int OfflineShipsCount()
    {
        // -1 marks a list that was never built, as distinct from an empty one.
        if (sNextOfflineShips == null)
            return -1;
        return sNextOfflineShips.Count;
    }
    
    /// <summary>
    /// Has no bounds or null check, so callers keep i between 0 and OfflineShipsCount minus one.
    /// </summary>
    public static string GetOfflineShip(int i)
    {
        return sNextOfflineShips[i];
    }
    
    private void Awake()
    {
        sInstance = this;
    }
    
    [SerializeField] private string[] mSoundtracks;
    [SerializeField] private AudioClip mLevelSuccessSound;
    [SerializeField] private AudioClip mLevelFailedSound;
    [SerializeField] private RectTransform mLevelEndParent;
    [SerializeField] private LevelEndScreenController mLevelEndScreenController;
    [SerializeField] private Transform miOSMusicButtonParent;
    [SerializeField] private GameObject miOSMusicButtonPrefab;
    [SerializeField] private GameObject miOSMusicPrefab;

    private GamePlayState mState;
    private float mBattleTimeElapsed;

    private void Start()
    {
        LoadingScreenSceneController.OnGamePlayEntered();

        MainMenuSceneController.sForcedGoToMenu = false;
        MainMenuSceneController.sNeedToShowAds = true;

        SavedData.Instance.SetAutoSaving(false);
        RenderSettings.fog = GameData.Instance.GetSettings().IsFogEnabled();

        string currentInUseShip = PlayerShipsState.Instance.GetCurrentInUseShip();
        int durability = PlayerShipsState.Instance.GetDurability(currentInUseShip);
        // Each battle entered costs the ship in use 25 durability, clamped at 0: 60 becomes 35,
        // and 10 becomes 0.
        PlayerShipsState.Instance.SetDurability(currentInUseShip, Mathf.Max(0, durability - 25));

        MapsManager mapsManager = MapsManager.Instance;
        mapsManager.InstantiateMap(mapsManager.GetCurrentMap(), mapsManager.GetCurrentWeather());

        // Photon message processing is switched on only for online play, after the map is built
        // and before ships spawn.
        if (sIsOnline)
            PhotonNetwork.isMessageQueueRunning = true;
        GamePlayShipsManager.Instance.SpawnShips();
    }

    private void Update()
    {
        // Losing the room mid-battle turns the match offline. The event records the seconds
        // fought, the connection is closed if still open, and bots take over through Go(true).
        // Returning skips this frame's clock and win check.
        if (sIsOnline && mState.BattleGoesOn() && !PhotonNetwork.inRoom)
        {
            AnalyticsManager.Instance.OneParameterEvent("gameplay_disconnect", "time", SecondsInBattle());
            if (PhotonNetwork.connectionState != ConnectionState.Disconnected)
                PhotonNetwork.Disconnect();
            sIsOnline = false;
            GamePlayBotsController.Instance.Go(true);
            return;
        }
        if (mState.BattleGoesOn())
        {
            // The clock advances only while Fighting or Spectating, so time spent calibrating is
            // not counted.
            mBattleTimeElapsed += Time.deltaTime;
            int team1alivePlayers = GamePlayShipsManager.Instance.TeamAlivePlayers(ShipTeam.PlayerTeam);
            int team2alivePlayers = GamePlayShipsManager.Instance.TeamAlivePlayers(ShipTeam.EnemyTeam);
            // The battle ends when the 900-second limit runs out or either team has no survivors,
            // which makes the product zero. Ties go to the player: 2 against 2 at timeout, or 0
            // against 0, gives Victory.
            if (GetBattleSecondsRemained() <= 0 || team1alivePlayers * team2alivePlayers == 0)
            {
                // Victory and Defeat are not BattleGoesOn states, so this branch and
                // OnBattleFinished run only once.
                mState = team1alivePlayers >= team2alivePlayers ? GamePlayState.Victory : GamePlayState.Defeat;
                OnBattleFinished();
            }
        }
    }

    public void OnShipsSpawned()
    {
        mState = GamePlayState.Calibrating;
        GamePlayTiltCalibration.Instance.StartCalibration();
    }

    /// <summary>
    /// Switching to Fighting lets Update start the clock. Offline, the bots start with Go(false);
    /// online play skips that call.
    /// </summary>
    public void OnCalibrationDone(Vector3 calibratedState)
    {
        mState = GamePlayState.Fighting;

        // Picks a name from mSoundtracks and loads the clip from the Resources path
        // Sounds/Soundtracks.
        int soundTrackIndex = MyMath.GetRandomInt(0, mSoundtracks.Length - 1);
        AudioClip soundtrack = Resources.Load<AudioClip>("Sounds/Soundtracks/" + mSoundtracks[soundTrackIndex]);
        Sound2DManager.Instance.PlayMusic(soundtrack);

        GamePlayCameraLook.Instance.StartOrbiting(calibratedState);
        if (!sIsOnline)
            GamePlayBotsController.Instance.Go(false);

        // The aiming instance is checked for existence before use, unlike the components called
        // below.
        if (GamePlayArmedShipAiming.Instance)
            GamePlayArmedShipAiming.Instance.Show();
        GamePlayMatchState.Instance.Init();
        GamePlayShipInfoIndicators.Instance.Show();
        GamePlayVoiceManager.Instance.OnBattleBegin();

        MapsManager mapsManager = MapsManager.Instance;
        GamePlayShipsManager shipsManager = GamePlayShipsManager.Instance;
        AnalyticsManager.Instance.FourParameterEvent("gameplay_begin", "is_online", IsOnline(),
                                                        "players_needed", mapsManager.PlayersNeeded(mapsManager.GetCurrentMap()),
                                                        "player_team_size", shipsManager.PlayerTeamShipsCount(),
                                                        "enemy_team_size", shipsManager.EnemyTeamShipsCount());
    }

    public void OnLocalPlayerShipDie()
    {
        // Spectating still counts as BattleGoesOn, so the clock and the win check keep running
        // after the player dies.
        mState = GamePlayState.Spectating;
        GamePlayInBattleUIsBridge.Instance.OnShipDie();
        GamePlaySpectator.Instance.StartSpectating();
        GamePlayCameraLook.Instance.StartSpectating();
        GamePlayMinimap.Instance.StartSpectating();
        if (GamePlayAircraftCarrierShipWeaponsController.Instance)
            GamePlayAircraftCarrierShipWeaponsController.Instance.OnPlayerShipDie();
        // Statistics are closed for the player here with a death recorded, before any battle
        // outcome is added.
        GamePlayStatistics.Instance.OnBattleEndForPlayer();
        GamePlayStatistics.Instance.OnDie();
    }

    public void OnLocalPlayerKilledSomeone(ShipDieReason reason, Ship ship)
    {
        GamePlayKillIndicator.Instance.OnKilled(reason, ship);
        GamePlayVoiceManager.Instance.OnEnemyDestroyed();
    }

    public GamePlayState GetGamePlayState()
    {
        return mState;
    }

    /// <summary>
    /// Counts down from 900 and stops at 0: 300 seconds in gives 600, and 905 seconds in gives 0.
    /// </summary>
    public int GetBattleSecondsRemained()
    {
        // 15 minutes
        return Mathf.Max(900 - SecondsInBattle(), 0);
    }

    public int SecondsInBattle()
    {
        // Truncates toward zero, so 59.9 elapsed seconds counts as 59.
        return (int) mBattleTimeElapsed;
    }

    public void ForcedLeaveGame()
    {
        // Guards against repeated calls, so only the first one tears down the battle and loads the
        // menu.
        if (mState == GamePlayState.ForcedLeave)
            return;
        if (PhotonNetwork.inRoom)
            PhotonNetwork.LeaveRoom();
        GamePlayShipsManager.Instance.OnBattleFinished();
        GamePlayInBattleUIsBridge.Instance.OnBattleFinished();
        GamePlayCameraLook.Instance.OnBattleFinished();
        Sound2DManager.Instance.StopMusic();
        GamePlayStatistics.Instance.ApplyStatistics();

        mState = GamePlayState.ForcedLeave;
        // The menu flags are set before the scene push so the main menu reads them on entry. The
        // disconnect runs inside the callback given to PushScene.
        MainMenuSceneController.sNeedToShowAds = false;
        MainMenuSceneController.sForcedGoToMenu = true;
        LoadingScreenSceneController.SetNextSceneToLoad(Scenes.MAIN_MENU_SCENE);
        MySceneManager.PushScene(Scenes.LOADING_SCREEN_SCENE, () =>
        {
            if (PhotonNetwork.connectionState != ConnectionState.Disconnected)
                PhotonNetwork.Disconnect();
        });
    }
    
    public void LeaveGame()
    {
        if (PhotonNetwork.inRoom)
            PhotonNetwork.LeaveRoom();
        GamePlayShipsManager.Instance.OnBattleFinished();
        GamePlayInBattleUIsBridge.Instance.OnBattleFinished();
        GamePlayCameraLook.Instance.OnBattleFinished();
        Sound2DManager.Instance.StopMusic();

        Ship playerShip = GamePlayShipsManager.Instance.GetPlayerShip();
        // Leaving while alive counts as a defeat and one death and goes straight to the menu.
        // Leaving after dying keeps the recorded stats and shows the end screen at once, without
        // the one-second delay of a normal finish.
        bool leaveBattle = playerShip.GetState() != ShipState.Dead;
        if (leaveBattle)
        {
            GamePlayStatistics.Instance.GetStatisticsTeamPlay().mDefeats = 1;
            GamePlayStatistics.Instance.GetStatisticsSkill().mDeaths = 1;
            GamePlayStatistics.Instance.ApplyStatistics();

            mState = GamePlayState.LeaveBattle;
            LoadingScreenSceneController.SetNextSceneToLoad(Scenes.MAIN_MENU_SCENE);
            MySceneManager.PushScene(Scenes.LOADING_SCREEN_SCENE, () =>
            {
                if (PhotonNetwork.connectionState != ConnectionState.Disconnected)
                    PhotonNetwork.Disconnect();
            });
        }
        else
        {
            GamePlayStatistics.Instance.ApplyStatistics();
            
            mState = GamePlayState.LeaveSpectate;
            LevelEndScreenController levelEnd = Instantiate(mLevelEndScreenController);
            levelEnd.transform.SetParent(mLevelEndParent, false);
        }
    }
    
    /// <summary>
    /// Performs the same teardown as the leave methods, then sends an FPS analytics event, plays
    /// the win or loss sound and counts one victory or defeat before applying statistics.
    /// </summary>
    private void OnBattleFinished()
    {
        if (PhotonNetwork.inRoom)
            PhotonNetwork.LeaveRoom();
        GamePlayShipsManager.Instance.OnBattleFinished();
        GamePlayInBattleUIsBridge.Instance.OnBattleFinished();
        GamePlayCameraLook.Instance.OnBattleFinished();
        Sound2DManager.Instance.StopMusic();

        FPSCalculator c = FPSCalculator.Instance;
        AnalyticsManager.Instance.ThreeParameterEvent("gameplay_fps",
                                                        "min", c.GetSceneMinFPS(),
                                                        "max", c.GetSceneMaxFPS(),
                                                        "avg", c.GetSceneAverageFPS());

        if (mState == GamePlayState.Victory)
        {
            Sound2DManager.Instance.PlaySFX(mLevelSuccessSound);
            GamePlayStatistics.Instance.GetStatisticsTeamPlay().mVictories = 1;
        }
        else
        {
            Sound2DManager.Instance.PlaySFX(mLevelFailedSound);
            GamePlayStatistics.Instance.GetStatisticsTeamPlay().mDefeats = 1;
        }
        GamePlayStatistics.Instance.ApplyStatistics();

        StartCoroutine(DelayedShowEndLevel());
    }

    private IEnumerator DelayedShowEndLevel()
    {
        // Waits one second of scaled time before showing the end screen. SetParent with false
        // keeps the prefab's local layout under mLevelEndParent.
        yield return new WaitForSeconds(1f);

        LevelEndScreenController levelEnd = Instantiate(mLevelEndScreenController);
        levelEnd.transform.SetParent(mLevelEndParent, false);
    }
}
