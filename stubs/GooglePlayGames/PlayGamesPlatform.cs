// Stands in for Google Play Games' PlayGamesPlatform: a platform nobody is signed in to (no account on this
// machine), so sign-in, leaderboard loads and saved-game calls fail through their callbacks.
using System;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        private static PlayGamesPlatform sInstance;

        private readonly SignedOutUser mLocalUser = new SignedOutUser();
        private readonly FailingSavedGameClient mSavedGame = new FailingSavedGameClient();

        public static PlayGamesPlatform Instance
        {
            get { return sInstance ?? (sInstance = new PlayGamesPlatform()); }
        }

        /// <summary>
        /// The configuration is ignored here; the plugin builds its platform from it, saved-games
        /// setting included.
        /// </summary>
        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            if (sInstance == null)
            {
                sInstance = new PlayGamesPlatform();
            }
        }

        /// <summary>Makes this platform Social.Active.</summary>
        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser { get { return mLocalUser; } }

        public ISavedGameClient SavedGame { get { return mSavedGame; } }

        public bool IsAuthenticated() { return false; }

        public void SignOut() { }

        public string GetUserDisplayName() { return string.Empty; }

        public string GetUserImageUrl() { return null; }

        public void ShowLeaderboardUI(string leaderboardId) { }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (callback != null) callback(false);
        }

        public void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback)
        {
            if (callback != null) callback(new IUserProfile[0]);
        }

        public void LoadScores(string leaderboardId, LeaderboardStart start, int rowCount, LeaderboardCollection collection,
            LeaderboardTimeSpan timeSpan, Action<LeaderboardScoreData> callback)
        {
            if (callback != null) callback(new LeaderboardScoreData());
        }

        private sealed class SignedOutUser : ILocalUser
        {
            public string userName { get { return string.Empty; } }
            public string id { get { return string.Empty; } }
            public Texture2D image { get { return null; } }

            public void Authenticate(Action<bool> callback)
            {
                Debug.Log("PlayGamesPlatform: sign-in failed (no account)");
                if (callback != null) callback(false);
            }
        }

        private sealed class FailingSavedGameClient : ISavedGameClient
        {
            public void OpenWithManualConflictResolution(string filename, DataSource source, bool prefetchDataOnConflict,
                ConflictCallback conflictCallback, Action<SavedGameRequestStatus, ISavedGameMetadata> completedCallback)
            {
                if (completedCallback != null) completedCallback(SavedGameRequestStatus.AuthenticationError, null);
            }

            public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
            {
                if (completedCallback != null) completedCallback(SavedGameRequestStatus.AuthenticationError, null);
            }

            public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
                Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
            {
                if (callback != null) callback(SavedGameRequestStatus.AuthenticationError, null);
            }
        }
    }
}
