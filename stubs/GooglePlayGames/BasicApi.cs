// Stands in for Google Play Games' BasicApi: the client configuration, leaderboard query values and results,
// and the saved-game client's types.
using System;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    public struct PlayGamesClientConfiguration
    {
        public class Builder
        {
            /// <summary>
            /// Records nothing here, unlike the plugin's builder, which enables saved games.
            /// </summary>
            public Builder EnableSavedGames() { return this; }

            public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
        }
    }

    public enum LeaderboardStart { TopScores }

    public enum LeaderboardCollection { Public }

    public enum LeaderboardTimeSpan { AllTime }

    public enum DataSource { ReadNetworkOnly }

    /// <summary>A result the platform could not load: not valid and without scores.</summary>
    public class LeaderboardScoreData
    {
        /// <summary>
        /// Fixed in this stub; the plugin's object carries the loaded validity and scores.
        /// </summary>
        public bool Valid { get { return false; } }
        public IScore[] Scores { get { return new IScore[0]; } }
    }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
    public enum SavedGameRequestStatus { Success, AuthenticationError }

    public interface ISavedGameMetadata { }

    public struct SavedGameMetadataUpdate
    {
        public class Builder
        {
            /// <summary>
            /// The played time is ignored here; the plugin's builder records it.
            /// </summary>
            public Builder WithUpdatedPlayedTime(TimeSpan newPlayedTime) { return this; }

            public SavedGameMetadataUpdate Build() { return new SavedGameMetadataUpdate(); }
        }
    }

    public interface IConflictResolver
    {
        void ResolveConflict(ISavedGameMetadata chosenMetadata, SavedGameMetadataUpdate metadataUpdate, byte[] updatedData);
        void ChooseMetadata(ISavedGameMetadata chosenMetadata);
    }

    public delegate void ConflictCallback(IConflictResolver resolver, ISavedGameMetadata original, byte[] originalData,
        ISavedGameMetadata unmerged, byte[] unmergedData);

    public interface ISavedGameClient
    {
        void OpenWithManualConflictResolution(string filename, DataSource source, bool prefetchDataOnConflict,
            ConflictCallback conflictCallback, Action<SavedGameRequestStatus, ISavedGameMetadata> completedCallback);
        void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);
        void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
    }
}
