/*
 * Wraps Google Play Games through Unity's Social API behind a lazily created singleton that
 * survives scene loads: sign-in and sign-out, leaderboard score submission, and fetching
 * leaderboards into an in-memory cache. Whether the last sign-in succeeded is stored in SavedData
 * and decides whether FirstConnect signs in on its own. LoadLeaderboard fills mLeaderboards
 * asynchronously, so callers check HasLeaderboardData before GetLeaderboardData. When SavedData
 * reports a loaded cloud save, game data is rebuilt and the game goes back to the main menu
 * through the loading screen.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using System;
using System.Collections.Generic;
using System.Linq;
using SmartLocalization;

public class GPSManager : MonoBehaviour, ISocial
{
    /// <summary>
    /// Set only by Init; stays null until the first Init or Instance access.
    /// </summary>
    private static GPSManager sInstance;
    /// <summary>
    /// Cached leaderboard rows keyed by the string from GetLeaderboardID, filled only after both
    /// scores and user profiles have arrived.
    /// </summary>
    private Dictionary<string, List<LeaderboardData>> mLeaderboards = new Dictionary<string, List<LeaderboardData>>();

    public static GPSManager Instance
    {
        get
        {
            // Calling Init here means the first Instance access creates the manager even if no
            // Awake called Init.
            Init();
            return sInstance;
        }
    }

    //вызывать только из Awake других классов, чтобы инициализировать GPSManager
    public static void Init()
    {
        //не заменять слово sInstance, на Instance(ломает если перенести в класс-одиночку)
        if (sInstance == null)
        {
            GameObject GPSManagerGO = new GameObject(typeof(GPSManager).Name);
            // AddComponent runs this component's Awake right away, but sInstance is assigned only
            // after it returns.
            sInstance = GPSManagerGO.AddComponent<GPSManager>();
            
            // Hooked up once, at creation, so a cloud save that finishes loading later reaches
            // OnCloudSaveLoaded.
            SavedData.Instance.OnCloudLoaded += sInstance.OnCloudSaveLoaded;
            
            // Keeps the manager and its leaderboard cache alive across scene loads, including the
            // loading-screen round trip that OnCloudSaveLoaded starts.
            DontDestroyOnLoad(GPSManagerGO);
            
            PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().
                EnableSavedGames().
                Build();

            // Activate makes Play Games the platform behind Unity's Social calls, which Connect,
            // SubmitLeaderboardScore and LoadLeaderboard use.
            PlayGamesPlatform.InitializeInstance(config);
            PlayGamesPlatform.Activate();
        }
    }

    public void FirstConnect()
    {
        // The stored flag defaults to true, so the first launch tries to sign in; after a failed
        // attempt or Disconnect it reads false and no automatic sign-in happens until a Connect
        // call succeeds.
        if (SavedData.Instance.GetBool(SaveKeys.GetLastGPSConnectionResultKey(), true))
        {
            Connect();
        }
    }

    public void Connect()
    {
        if (IsConnected())
        {
            return;
        }
        
        // The result comes back asynchronously; ConnectionResultReceived shows the outcome and
        // stores it for the next FirstConnect.
        Social.localUser.Authenticate(success => 
        {
            ConnectionResultReceived(success);
        });
    }

    public void Disconnect()
    {
        // The flag is cleared before signing out so the next launch does not sign back in on its
        // own.
        SavedData.Instance.SetBool(SaveKeys.GetLastGPSConnectionResultKey(), false);
        PlayGamesPlatform.Instance.SignOut();
    }

    public bool IsConnected()
    {
        return PlayGamesPlatform.Instance.IsAuthenticated();
    }

    public string GetPlayerName()
    {
        return PlayGamesPlatform.Instance.GetUserDisplayName();
    }

    public void SubmitLeaderboardScore(LeaderboardType leaderboard, long score)
    {        
        // The result of the report is ignored; a failed submission is not retried.
        Social.ReportScore(score, GetLeaderboardID(leaderboard), (bool success) => 
        {
        });
    }

    public void LoadLeaderboard(LeaderboardType leaderboard)
    {
        // Requests the top 30 public all-time scores; the list is cached only after a second
        // asynchronous call has fetched the players' profiles.
        PlayGamesPlatform.Instance.LoadScores(
            GetLeaderboardID(leaderboard),
            LeaderboardStart.TopScores,
            30,
            LeaderboardCollection.Public,
            LeaderboardTimeSpan.AllTime, (LeaderboardScoreData data) => 
            {
                if (data.Valid)
                {
                    List<LeaderboardData> outData = new List<LeaderboardData>();
                    List<string> userIds = new List<string>();

                    for (int i = 0; i < data.Scores.Length; i++)
                    {
                        IScore score = data.Scores[i];

                        LeaderboardData outScore = new LeaderboardData
                        {
                            playerName = string.Empty,
                            icon = null,
                            score = score.value,
                            timeScore = TimeSpan.FromMilliseconds(score.value)
                        };

                        outData.Add(outScore);
                        userIds.Add(score.userID);
                    }

                    // Rows are matched to profiles by user ID at the same index in userIds and
                    // outData; a row whose user is not returned keeps the empty name and null
                    // icon.
                    Social.LoadUsers(userIds.ToArray(), users => 
                    {
                        for (int i = 0; i < userIds.Count; i++)
                        {
                            foreach (IUserProfile user in users)
                            {
                                if (user.id == userIds[i])
                                {
                                    LeaderboardData outScore = new LeaderboardData
                                    {
                                        playerName = user.userName,
                                        icon = user.image,
                                        score = outData[i].score,
                                        timeScore = outData[i].timeScore
                                    };

                                    outData[i] = outScore;
                                    break;
                                }
                            }
                        }
                        
                        // Reads the field when the callback runs, so a load finishing after
                        // InvalidateLeaderboardsData lands in the new dictionary, and a repeated
                        // load replaces the older list.
                        mLeaderboards[GetLeaderboardID(leaderboard)] = outData;
                    });
                }
            });
    }

    public bool HasLeaderboardData(LeaderboardType leaderboard)
    {
        // Also needs an active sign-in, so cached rows are hidden after sign-out even though they
        // are still stored.
        return IsConnected() && mLeaderboards.ContainsKey(GetLeaderboardID(leaderboard));
    }

    public List<LeaderboardData> GetLeaderboardData(LeaderboardType leaderboard)
    {
        // The dictionary indexer throws KeyNotFoundException when nothing is cached for this
        // board, hence the HasLeaderboardData check first.
        return mLeaderboards[GetLeaderboardID(leaderboard)];
    }

    public void InvalidateLeaderboardsData()
    {
        mLeaderboards = new Dictionary<string, List<LeaderboardData>>();
    }

    public void ShowLeaderboard(LeaderboardType leaderboard)
    {
        if (IsConnected())
        {
            PlayGamesPlatform.Instance.ShowLeaderboardUI(GetLeaderboardID(leaderboard));
        }
    }

    private void ConnectionResultReceived(bool result)
    {
        if (result)
        {
            // Both branches store the result afterwards, which is what FirstConnect reads on the
            // next launch.
            SavedData.Instance.OnGPSConnected();
        }
        else
        {
            PopupsManager.Instance.ShowDefaultOkNotification(LanguageManager.Instance.GetTextValue("Error").ToUpper(), LanguageManager.Instance.GetTextValue("GPSConnectFailed").ToUpper(), null);
        }

        SavedData.Instance.SetBool(SaveKeys.GetLastGPSConnectionResultKey(), result);
    }

    //callback из SavedData, когда облачное сохранение загружено
    private void OnCloudSaveLoaded()
    {
        // Runs only after the cloud save has arrived; the main menu is then reached through the
        // loading screen so its resources are preloaded from the rebuilt data.
        GameData.Recreate();

        LoadingScreenSceneController.SetNextSceneToLoad( Scenes.MAIN_MENU_SCENE );
        MySceneManager.InstantPushScene( Scenes.LOADING_SCREEN_SCENE );
    }

    private string GetLeaderboardID(LeaderboardType leaderboard)
    {
        switch (leaderboard)
        {
            case LeaderboardType.ByDamage:
                return "LEADERBOARD_BY_WINS_ID";

            case LeaderboardType.ByKills:
                return "LEADERBOARD_BY_KILLS_ID";

            case LeaderboardType.ByRank:
                return "LEADERBOARD_BY_RANK_ID";

            case LeaderboardType.ByBattles:
                return "LEADERBOARD_BY_BATTLES_ID";

            case LeaderboardType.ByTime:
                return "LEADERBOARD_BY_TIME_ID";

            default:
                // An unknown value is reported through CSLog.ThrowException; the null return is
                // reached only if that call returns.
                CSLog.ThrowException("Unknown leaderboard:" + (int)leaderboard);
                return null;
        }
    }
}
