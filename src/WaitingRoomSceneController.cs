/*
 * Runs the online matchmaking wait screen: Start publishes the player's properties and connects to
 * Photon, and the Photon callbacks join a random room or create one with a random map and weather.
 * While Waiting, Update redraws the room info and polls four ordered checks each frame. The master
 * client closes the room once enough players are present and stamps a battle start time, and each
 * client in the closed room then moves to the loading screen. A room that stays closed too long is
 * left for another one, and the master falls back to an offline match when the countdown ends.
 * Failed connections or room creation also go offline, while Escape or cancel returns to the main
 * menu.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using SmartLocalization;
using CodeStage.AntiCheat.ObscuredTypes;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class WaitingRoomSceneController : Photon.PunBehaviour
{
    /// <summary>
    /// Connecting and Waiting each show their own panel; the other three are one-way transitions
    /// that stop the wait loop and block cancelling.
    /// </summary>
    private enum State
    {
        Connecting,
        Waiting,
        EnteringOnline,
        EnteringOffline,
        Cancelling
    }

    /// <summary>
    /// Longest wait in seconds before the master client goes offline; GetTimer counts down from it,
    /// and PlayersNeededOverTime uses half of it for its ramp.
    /// </summary>
    private static readonly int sTimeToWait = 120;

    [SerializeField] private string[] mSplashes;

    [SerializeField] private Image mSplashImage;

    [SerializeField] private GameObject mUserProperties;

    [SerializeField] private GameObject mConnectingState;
    [SerializeField] private GameObject mWaitingState;

    [SerializeField] private RawImage mMapThumbnail;
    [SerializeField] private Text mMapName;
    [SerializeField] private Text mWeather;
    [SerializeField] private Text mMaxTime;
    [SerializeField] private Text mPlayers;

    [SerializeField] private Transform mCirclesParent;
    private Transform[] mCircles;

    [SerializeField] private Text mVersionText;
    [SerializeField] private GameObject mVersion;

    [SerializeField] private WaitingRoomMap mWaitingRoomMap;

    private State mState;

    /// <summary>
    /// int.MaxValue marks "not drawn yet", so the first UpdateUI call with a room writes every
    /// label.
    /// </summary>
    private int mLastMap = int.MaxValue;
    private int mLastWeather = int.MaxValue;
    private int mLastTimer = int.MaxValue;
    private int mLastPlayersNeeded = int.MaxValue;
    private int mLastPlayersCount = int.MaxValue;

    /// <summary>
    /// Room capacity cached from MaxPlayers on joining; it is the full player count the match aims
    /// for.
    /// </summary>
    private ObscuredInt mPlayersNeeded;

    /// <summary>
    /// True only from OnJoinedRoom until a leave or failure, so the room checks stop once a leave
    /// has been requested even if PhotonNetwork.room is still set.
    /// </summary>
    private bool mIsInRoom;

    /// <summary>
    /// Seconds the current room has been seen closed while Waiting; it is reset on each join and
    /// compared against 5 in CheckRoomChangeCondition.
    /// </summary>
    private float mClosedRoomTime;

    void Start()
    {
        mSplashImage.sprite = Resources.Load<Sprite>("Splashes/" + mSplashes[MyMath.GetRandomInt(0, mSplashes.Length - 1)]);

        PlayerShipsState.Instance.Check();

        // The circle children are cached once so UpdateUI can scale them each frame without
        // walking the hierarchy.
        mCircles = new Transform[mCirclesParent.childCount];
        for (int i = 0; i < mCirclesParent.childCount; i++)
        {
            mCircles[i] = mCirclesParent.GetChild(i);
        }

        mVersionText.text = LanguageManager.Instance.GetTextValue("Version").ToUpper() + " " + Application.version;

        // Connect

        LoadingScreenSceneController.SetNextSceneToLoad(Scenes.GAME_PLAY_SCENE);
        // Game play is marked online before connecting; EnterOffline switches this back if
        // matchmaking does not succeed.
        GamePlaySceneController.SetIsOnline(true);

        PhotonNetwork.playerName = GameData.Instance.GetPlayerData().PlayerName();

        Hashtable clearProps = PhotonPlayerPropertiesHelper.GetClearPreps(PhotonNetwork.player.CustomProperties);
        Hashtable updateProps = PhotonPlayerPropertiesHelper.ComposeUserProperties();

        // Keys from the cleared set, built from the player's current properties, that the new set
        // lacks are sent as null, which Photon treats as removal, so stale properties do not
        // linger on the player.
        foreach (string prop in clearProps.Keys)
        {
            if (!updateProps.ContainsKey(prop))
            {
                updateProps[prop] = null;
            }
        }

        AnalyticsManager.Instance.OneParameterEvent("props", "data", mUserProperties.name);

        PhotonNetwork.player.SetCustomProperties(updateProps, null, false);

        // With autoJoinLobby off, OnConnectedToMaster is where matchmaking starts; these
        // PhotonNetwork settings are static and stay in force for the session that follows.
        PhotonNetwork.autoJoinLobby = false;
        PhotonNetwork.automaticallySyncScene = false;
        PhotonNetwork.autoCleanUpPlayerObjects = false;
        PhotonNetwork.sendRate = 10;
        PhotonNetwork.sendRateOnSerialize = 1;
        PhotonNetwork.MaxResendsBeforeDisconnect = 10;
        PhotonNetwork.QuickResends = 3;
        PhotonNetwork.BackgroundTimeout = 10;

        // The version GameObject's name is used as the Photon game version, so only clients using
        // the same name are matched together.
        PhotonNetwork.ConnectUsingSettings(mVersion.name);

        // The Connecting panel stays up until OnJoinedRoom switches to Waiting.
        SetState(State.Connecting);
    }

    void Update()
    {
        // The four checks are exclusive and ordered, so at most one transition starts per frame;
        // for example, the master never both closes the room and goes offline in the same frame.
        if (mState == State.Waiting)
        {
            // Update user interface

            UpdateUI();

            // Check room close condition

            if (CheckRoomCloseCondition())
            {
                CloseRoom();
            }

            // Check online enter condition

            else if (CheckOnlineEnterCondition())
            {
                EnterOnline();
            }

            // Check room change condition

            else if (CheckRoomChangeCondition())
            {
                ChangeRoom();
            }

            // Check offline enter condition

            else if (CheckOfflineEnterCondition())
            {
                EnterOffline();
            }

            // Update closed room time

            Room currentRoom = PhotonNetwork.room;
            // Only a closed room accumulates time, which lets CheckRoomChangeCondition spot a room
            // that closed but never started for this client.
            if (currentRoom != null && !currentRoom.IsOpen)
            {
                mClosedRoomTime += Time.deltaTime;
            }
        }

        // User pressed cancel

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape is ignored while any popup is open or once a transition has started.
            if (mState == State.Connecting || mState == State.Waiting)
            {
                if (PopupsManager.Instance.ActivePopups() == 0)
                {
                    OnCancelTriggered();
                }
            }
        }
    }

    public void OnCancelTriggered()
    {
        // Once a match is being entered or a cancel is already under way, further requests are
        // dropped so the scene is not pushed twice.
        if (mState == State.EnteringOnline || mState == State.EnteringOffline || mState == State.Cancelling)
        {
            return;
        }

        // Switching to Cancelling first makes OnLeftRoom skip its rejoin, because that rejoin only
        // happens while Waiting.
        SetState(State.Cancelling);

        // Kick the player from room

        if (PhotonNetwork.inRoom)
        {
            PhotonNetwork.LeaveRoom();
        }

        // Disconnecting happens in the callback passed with the main menu scene push, and it is
        // skipped when already disconnected.
        MySceneManager.PushScene(Scenes.MAIN_MENU_SCENE, () =>
        {
            if (PhotonNetwork.connectionState != ConnectionState.Disconnected)
            {
                PhotonNetwork.Disconnect();
            }
        });
    }

    // Photon callbacks

    #region Photon

    public override void OnFailedToConnectToPhoton(DisconnectCause cause)
    {
        mIsInRoom = false;

        // The lowercase cause name is logged, and the player is sent to an offline match instead.
        AnalyticsManager.Instance.OneParameterEvent("failed_to_connect_to_photon", "msg", cause.ToString().ToLower());

        EnterOffline();
    }

    public override void OnConnectionFail(DisconnectCause cause)
    {
        mIsInRoom = false;

        AnalyticsManager.Instance.OneParameterEvent("photon_connection_failed", "msg", cause.ToString().ToLower());

        EnterOffline();
    }

    /// <summary>
    /// Reaching the master server is where matchmaking begins, because no lobby is joined first.
    /// </summary>
    public override void OnConnectedToMaster()
    {
        PhotonNetwork.JoinRandomRoom();
    }

    /// <summary>
    /// No open room was found, so this client creates one, storing a random map and weather in the
    /// room properties for joiners to read.
    /// </summary>
    public override void OnPhotonRandomJoinFailed(object[] codeAndMsg)
    {
        MapsManager mapsManager = MapsManager.Instance;

        Map map = mapsManager.GetRandomMap();
        Weather weather = mapsManager.GetRandomWeather(map);

        Hashtable roomProps = new Hashtable();
        PhotonRoomPropertiesHelper.SetMap(roomProps, map, weather);

        RoomOptions roomOptions = new RoomOptions();
        // Capacity equals the player count the map needs; OnJoinedRoom caches it as
        // mPlayersNeeded.
        roomOptions.MaxPlayers = (byte)mapsManager.PlayersNeeded(map);
        roomOptions.CustomRoomProperties = roomProps;
        // Both TTLs are in milliseconds, so an empty room and a departed player's slot are kept
        // for about one second.
        roomOptions.EmptyRoomTtl = 1000;
        roomOptions.PlayerTtl = 1000;

        // A null name lets the server generate the room name.
        PhotonNetwork.CreateRoom(roomName: null, roomOptions: roomOptions, typedLobby: null);
    }

    public override void OnPhotonCreateRoomFailed(object[] codeAndMsg)
    {
        mIsInRoom = false;

        // The first element of codeAndMsg is the Photon error code; it is logged before going
        // offline.
        AnalyticsManager.Instance.OneParameterEvent("photon_create_room_failed", "msg", (int)codeAndMsg[0]);

        EnterOffline();
    }

    public override void OnJoinedRoom()
    {
        mIsInRoom = true;
        // Each newly joined room starts with no closed time.
        mClosedRoomTime = 0;

        // Set current map

        Map map = Map.GreenHills;
        Weather weather = Weather.Sunny;
        // Map and weather start as GreenHills and Sunny and are then filled from the room
        // properties by the helper.
        PhotonRoomPropertiesHelper.GetMapAndWeather(PhotonNetwork.room.CustomProperties, out map, out weather);
        MapsManager.Instance.SetCurrentMap(map, weather);

        // Set room start time

        if (PhotonNetwork.isMasterClient)
        {
            // Only the master stamps the start time, so every client counts down from the same
            // server timestamp.
            Hashtable roomProps = new Hashtable();
            PhotonRoomPropertiesHelper.SetRoomStartTime(roomProps, PhotonNetwork.ServerTimestamp);
            PhotonNetwork.room.SetCustomProperties(roomProps, null, false);
        }

        // Cache players needed

        mPlayersNeeded = PhotonNetwork.room.MaxPlayers;

        SetState(State.Waiting);

        UpdateMapPreview();
    }

    /// <summary>
    /// A leave while Waiting comes from ChangeRoom, so the client immediately looks for another
    /// random room; leaves during a cancel or an offline entry do not rejoin.
    /// </summary>
    public override void OnLeftRoom()
    {
        mIsInRoom = false;

        if (mState == State.Waiting && PhotonNetwork.connectionState == ConnectionState.Connected)
        {
            PhotonNetwork.JoinRandomRoom();
        }
    }

    #endregion

    /// <summary>
    /// The transition states keep whichever panel was last shown; only Connecting and Waiting
    /// toggle the two panels.
    /// </summary>
    private void SetState(State state)
    {
        mState = state;

        if (mState == State.Cancelling || state == State.EnteringOnline || mState == State.EnteringOffline)
        {
            return;
        }

        mConnectingState.SetActive(state == State.Connecting);
        mWaitingState.SetActive(state == State.Waiting);
    }

    /// <summary>
    /// Reads the room info each frame, but each label is rebuilt only when its value differs from
    /// the cached last value.
    /// </summary>
    private void UpdateUI()
    {
        Room currentRoom = PhotonNetwork.room;
        if (currentRoom == null)
        {
            return;
        }

        Hashtable roomProps = currentRoom.CustomProperties;

        Map map = Map.GreenHills;
        Weather weather = Weather.Sunny;
        PhotonRoomPropertiesHelper.GetMapAndWeather(roomProps, out map, out weather);

        if (map != (Map)mLastMap)
        {
            mLastMap = (int)map;

            string mapLocalizedString = LanguageManager.Instance.GetTextValue("Map").ToUpper();
            string mapTranslatedString = MapMethods.GetTranslatedName(map).ToUpper();
            mMapName.text = "<color=#F0F0F0FF>" + mapLocalizedString + "</color>\n<size=22>" + mapTranslatedString + "</size>";

            mMapThumbnail.texture = MapsManager.Instance.GetMapThumbnail(MapsManager.Instance.GetCurrentMap());
        }

        if (weather != (Weather)mLastWeather)
        {
            mLastWeather = (int)weather;

            string weatherLocalizedString = LanguageManager.Instance.GetTextValue("Weather").ToUpper();
            string weatherTranslatedString = WeatherMethods.GetTranslatedName(weather).ToUpper();
            mWeather.text = "<color=#F0F0F0FF>" + weatherLocalizedString + "</color>\n<size=22>" + weatherTranslatedString + "</size>";
        }

        // The timer is the remaining time in seconds: 75 gives 1 minute and 15 seconds, and 65
        // gives "5" padded to "05", shown as 1:05.
        int timer = GetTimer();
        int minutes = timer / 60;
        int seconds = timer % 60;
        if (minutes * 60 + seconds != mLastTimer)
        {
            mLastTimer = minutes * 60 + seconds;

            string minutesStr = minutes.ToString();
            string secondsStr = seconds.ToString();
            if (secondsStr.Length == 1)
            {
                secondsStr = "0" + secondsStr;
            }

            string timerLocalizedString = LanguageManager.Instance.GetTextValue("MaxWaitTime").ToUpper();
            mMaxTime.text = "<color=#F0F0F0FF>" + timerLocalizedString + "</color>\n<size=22>" + minutesStr + "<color=#F0F0F0FF>:</color>" + secondsStr + "</size>";
        }

        int playersCount = currentRoom.PlayerCount;

        // The denominator shown is the shrinking requirement from PlayersNeededOverTime, not the
        // room capacity.
        int playersNeeded = PlayersNeededOverTime();

        if (playersCount != mLastPlayersCount || playersNeeded != mLastPlayersNeeded)
        {
            mLastPlayersCount = playersCount;
            mLastPlayersNeeded = playersNeeded;

            string playersLocalizedString = LanguageManager.Instance.GetTextValue("Players").ToUpper();
            mPlayers.text = "<color=#F0F0F0FF>" + playersLocalizedString + "</color>\n<size=22>" + mLastPlayersCount + "<color=#F0F0F0FF> / </color>" + mLastPlayersNeeded + "</size>";

            UpdateMapPreview();
        }

        if (mState == State.Waiting)
        {
            float time = Time.time;

            for (int i = 0; i < mCircles.Length; i++)
            {
                // sin+1 spans 0 to 2, and times 0.8 it spans 0 to 1.6, so a circle is at full size
                // when the sine is -1 and is clamped to zero for much of the cycle; the 0.5 phase
                // step per index makes the pulse travel along the circles.
                mCircles[i].localScale = Vector3.one * Mathf.Clamp01(1.0f - ((Mathf.Sin(-time * 4.0f + i * 0.5f) + 1.0f) * 0.8f));
            }
        }
    }

    private void UpdateMapPreview()
    {
    }

    /// <summary>
    /// True for the master client while the room is still open and the player list has reached the
    /// current requirement.
    /// </summary>
    private bool CheckRoomCloseCondition()
    {
        Room currentRoom = PhotonNetwork.room;

        bool isInValidRoom = mIsInRoom && currentRoom != null && currentRoom.IsOpen;

        return isInValidRoom && PhotonNetwork.isMasterClient && PhotonNetwork.playerList.Length >= PlayersNeededOverTime();
    }

    /// <summary>
    /// A client enters the match only when the room is closed and the battle start stamp is between
    /// 0 and 5000 ms old by server time. This player must also have the in-game ID, in-team ID and
    /// team properties set.
    /// </summary>
    private bool CheckOnlineEnterCondition()
    {
        Room currentRoom = PhotonNetwork.room;

        bool isInValidRoom = mIsInRoom && currentRoom != null && !currentRoom.IsOpen;

        return isInValidRoom
            && PhotonRoomPropertiesHelper.HasBattleStartTime(currentRoom.CustomProperties)
            && MyMath.IsBetween(PhotonNetwork.ServerTimestamp - PhotonRoomPropertiesHelper.GetBattleStartTime(currentRoom.CustomProperties), 0, 5000)
            && PhotonPlayerPropertiesHelper.HasPlayerInGameID(PhotonNetwork.player.CustomProperties)
            && PhotonPlayerPropertiesHelper.HasPlayerInTeamID(PhotonNetwork.player.CustomProperties)
            && PhotonPlayerPropertiesHelper.HasPlayerTeam(PhotonNetwork.player.CustomProperties);
    }

    /// <summary>
    /// A room seen closed for more than 5 seconds without this client entering is abandoned; one
    /// case is a battle stamp that has passed the 5000 ms window.
    /// </summary>
    private bool CheckRoomChangeCondition()
    {
        Room currentRoom = PhotonNetwork.room;

        bool isInValidRoom = mIsInRoom && currentRoom != null && !currentRoom.IsOpen;
        bool isRoomLongClosed = mClosedRoomTime > 5.0f;

        return isInValidRoom && isRoomLongClosed;
    }

    /// <summary>
    /// Only the master decides to go offline when the countdown reaches zero; the other clients
    /// keep waiting.
    /// </summary>
    private bool CheckOfflineEnterCondition()
    {
        return PhotonNetwork.isMasterClient && GetTimer() <= 0;
    }

    private void CloseRoom()
    {
        TeamBallancer teamBallancer = new TeamBallancer();
        // Teams are balanced over at most the room capacity, even if more players are listed.
        teamBallancer.BallanceTeams(Mathf.Min(PhotonNetwork.playerList.Length, (int)mPlayersNeeded));

        // Closing the room stops new joiners, and the battle start stamp set next is what
        // CheckOnlineEnterCondition waits for on each client.
        PhotonNetwork.room.IsOpen = false;

        Hashtable roomProps = new Hashtable();
        PhotonRoomPropertiesHelper.SetBattleStartTime(roomProps, PhotonNetwork.ServerTimestamp);
        PhotonNetwork.room.SetCustomProperties(roomProps, null, false);
    }

    private void EnterOnline()
    {
        UpdateMapPreview();

        // The entering state halts the wait loop in Update before the delayed scene change.
        SetState(State.EnteringOnline);
        StartCoroutine(DelayedEnterOnline());
    }

    private void ChangeRoom()
    {
        // This is cleared before LeaveRoom so the following checks no longer treat the room as
        // valid; OnLeftRoom then rejoins a random room.
        mIsInRoom = false;

        AnalyticsManager.Instance.SimpletEvent("change_room");

        PhotonNetwork.LeaveRoom();
    }

    private void EnterOffline()
    {
        // Setting the state first stops the Update loop and makes OnLeftRoom skip rejoining.
        SetState(State.EnteringOffline);

        if (PhotonNetwork.inRoom)
        {
            PhotonNetwork.LeaveRoom();
        }

        GamePlaySceneController.SetIsOnline(false);

        // Offline play picks its own random map instead of the room's.
        Map map = MapsManager.Instance.GetRandomMap();
        Weather weather = MapsManager.Instance.GetRandomWeather(map);
        MapsManager.Instance.SetCurrentMap(map, weather);

        // One ship fewer than the map needs, because the player's in-use ship fills the remaining
        // slot.
        GamePlaySceneController.InitNextOfflineShips(MapsManager.Instance.PlayersNeeded(map) - 1, PlayerShipsState.Instance.GetCurrentInUseShip());

        StartCoroutine(DelayedEnterOffline());
    }

    /// <summary>
    /// For the first half of the wait the full capacity is required. In the second half the
    /// requirement scales with the remaining time, stays even and never drops below 2. With
    /// capacity 8 and 30 seconds left, a = 0.5, b = 4 and c = 2, so the result is 4; with 0 seconds
    /// left c clamps to 1 and the result is 2. An odd capacity rounds down, so 5 gives at most 4 in
    /// that phase.
    /// </summary>
    private int PlayersNeededOverTime()
    {
        int timer = GetTimer();
        if (timer < sTimeToWait / 2)
        {
            float a = (float)timer / ((float)sTimeToWait / 2);
            int b = (int)mPlayersNeeded / 2;
            int c = Mathf.RoundToInt(b * a);
            int d = 2 * Mathf.Clamp(c, 1, b);
            return d;
        }
        else
        {
            return mPlayersNeeded;
        }
    }

    /// <summary>
    /// Remaining wait in seconds, from 120 down to 0, derived from the room start timestamp; with
    /// no room it reports the full wait.
    /// </summary>
    private int GetTimer()
    {
        Room currentRoom = PhotonNetwork.room;
        if (currentRoom == null)
        {
            return sTimeToWait;
        }

        int roomStartTime = PhotonRoomPropertiesHelper.GetRoomStartTime(currentRoom.CustomProperties);
        // Elapsed whole seconds since the start stamp; for example, a stamp 30000 ms old gives 30,
        // leaving 90.
        int timer = (PhotonNetwork.ServerTimestamp - roomStartTime) / 1000;
        // A negative elapsed time, or one over 130 seconds, is treated as invalid: the master
        // restamps the start time, and this call reports the full wait.
        if (timer < 0 || timer > sTimeToWait + 10)
        {
            if (PhotonNetwork.isMasterClient)
            {
                Hashtable roomProps = new Hashtable();
                PhotonRoomPropertiesHelper.SetRoomStartTime(roomProps, PhotonNetwork.ServerTimestamp);
                currentRoom.SetCustomProperties(roomProps, null, false);
            }

            timer = 0;
        }

        return Mathf.Max(0, sTimeToWait - timer);
    }

    private IEnumerator DelayedEnterOnline()
    {
        yield return new WaitForSeconds(1.0f);

        // Pausing the message queue holds incoming Photon messages while the loading scene takes
        // over.
        PhotonNetwork.isMessageQueueRunning = false;

        MySceneManager.PushScene(Scenes.LOADING_SCREEN_SCENE, null);
    }

    private IEnumerator DelayedEnterOffline()
    {
        yield return new WaitForSeconds(1.0f);

        // Offline play needs no connection, so any remaining Photon connection is closed before
        // the game play scene chosen in Start is loaded.
        if (PhotonNetwork.connectionState != ConnectionState.Disconnected)
        {
            PhotonNetwork.Disconnect();
        }

        MySceneManager.PushScene(Scenes.LOADING_SCREEN_SCENE, null);
    }
}
